using System;
using System.Collections.Generic;
using CaltaDex;
using Xunit;

namespace NinjaTrader.Custom.Tests
{
    // KSW as CynoRa runs it: swings of one bar or more, no insides, the outside rule.
    public class SwingEngineTests
    {
        // Hands the bars (open, high, low, close) to a KSW as CynoRa does, and calls afterBar with each bar it ran on.
        private static KSW Swings(double[][] bars, Action<KSW, int> afterBar = null)
        {
            KSW ksw = new KSW(1, false, true);
            for (int i = 0; i < bars.Length; i++)
            {
                ksw.loadData((float)bars[i][0], (float)bars[i][1], (float)bars[i][2], (float)bars[i][3], i);
                // Bars 0 and 1 are only loaded; the swing run starts at bar 2, and afterBar sees
                // only bars where it returns true.
                if (i > 1 && ksw.runBrivovikSwing(i))
                    afterBar?.Invoke(ksw, i);
            }
            return ksw;
        }

        [Fact]
        public void SwingsStandOnTheirExtremeBarAndStartAtThePriceOfTheirStartBar()
        {
            // A high of 104 on bar 2, then an outside bar 4 that reaches only 103.
            KSW highs = Swings(new[] { new double[] { 101, 102, 101, 101 }, new double[] { 103, 103, 101, 102 }, new double[] { 101, 104, 101, 101 }, new double[] { 101, 101, 101, 101 }, new double[] { 100, 103, 100, 101 } });
            Assert.Equal(2, highs.peakCode);
            Assert.Equal(2, highs.NewSwingHighPos);

            // A low of 103 on bar 2, then bars that hold at 105 and an outside bar 5 that falls only to 104.
            KSW lows = Swings(new[] { new double[] { 104, 104, 102, 103 }, new double[] { 104, 104, 104, 104 }, new double[] { 105, 106, 103, 105 }, new double[] { 105, 106, 105, 105 }, new double[] { 105, 106, 105, 105 }, new double[] { 104, 107, 104, 106 } });
            Assert.Equal(2, lows.peakCode);
            Assert.Equal(2, lows.NewSwingLowPos);

            // A low swing from bar 0's high, then a high swing from bar 2's low.
            double[][] bars = { new double[] { 103, 103, 101, 102 }, new double[] { 105, 105, 104, 104 }, new double[] { 103, 105, 103, 104 }, new double[] { 105, 107, 105, 106 } };
            List<int> found = new List<int>();
            Swings(bars, (ksw, bar) =>
            {
                found.Add(ksw.peakCode);
                // StartBar counts back from the current bar, so bar - StartBar is the start bar. A
                // high swing (peakCode 1) starts at that bar's low, any other at its high.
                Assert.Equal(ksw.peakCode == 1 ? bars[bar - ksw.StartBar][2] : bars[bar - ksw.StartBar][1], ksw.StartP);
            });
            // Exactly two reports, the low swing first; a repeated or extra report fails here.
            Assert.Equal(new[] { -1, 1 }, found);
        }
    }
}
