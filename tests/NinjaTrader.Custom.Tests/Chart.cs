using System;
using System.Collections.Generic;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators;
using Xunit;

namespace NinjaTrader.Custom.Tests
{
    // Bars the tests make, and NinjaTrader's part with an indicator, behind the licence check.
    internal static class Chart
    {
        public static readonly DateTime Start = new DateTime(2026, 3, 2, 9, 30, 0);

        // The states in turn; the licence refusal is taken, then the bars are handed on.
        public static T Run<T>(T indicator, List<double[]> bars) where T : Indicator
        {
            bool refused = false;
            // Every state is tried even after one throws, so a refusal in SetDefaults still lets
            // Configure and DataLoaded run.
            foreach (State state in new[] { State.SetDefaults, State.Configure, State.DataLoaded })
            {
                try
                {
                    indicator.SetState(state);
                }
                catch (UnauthorizedAccessException)
                {
                    refused = true;
                }
            }
            // At least one state must have thrown the licence refusal, or the run fails here.
            Assert.True(refused);
            indicator.SetState(State.Historical);
            for (int i = 0; i < bars.Count; i++)
                indicator.AddBar(Start.AddMinutes(5 * i), bars[i][0], bars[i][1], bars[i][2], bars[i][3]);
            return indicator;
        }

        // Bars (open, high, low, close) whose closes move by each leg's step a bar, zigzagging 0.3 about it.
        public static List<double[]> Legs(params (int bars, double step)[] legs)
        {
            List<double[]> bars = new List<double[]>();
            double close = 1000;
            foreach ((int count, double step) in legs)
            {
                for (int i = 0; i < count; i++)
                {
                    double open = close;
                    // The ±0.3 alternates, so an even count moves exactly count × step: step -4
                    // over 10 bars gives closes -3.7, -4.3, … and -40 in all.
                    close += step + (i % 2 == 0 ? 0.3 : -0.3);
                    // High and low stand 0.5 beyond the body.
                    bars.Add(new[] { open, Math.Max(open, close) + 0.5, Math.Min(open, close) - 0.5, close });
                }
            }
            return bars;
        }

        // The same bars upside down: highs become lows.
        public static List<double[]> Mirrored(List<double[]> bars)
        {
            // Prices reflect about 1000 (p becomes 2000 - p), and high and low swap columns so the
            // high stays above the low: a low of 990 becomes a high of 1010.
            return bars.ConvertAll(bar => new[] { 2000 - bar[0], 2000 - bar[2], 2000 - bar[1], 2000 - bar[3] });
        }

        // A noisy wave of bars.
        public static List<double[]> Wave(int count, int seed)
        {
            // A fixed seed gives the same bars on every run.
            Random random = new Random(seed);
            List<double[]> bars = new List<double[]>();
            double close = 1000;
            for (int i = 0; i < count; i++)
            {
                double open = close;
                // The sine repeats about every 44 bars (2π × 7), and the noise adds up to ±3 a
                // bar.
                close += 8 * Math.Sin(i / 7.0) + (random.NextDouble() - 0.5) * 6;
                bars.Add(new[] { open, Math.Max(open, close) + random.NextDouble() * 3, Math.Min(open, close) - random.NextDouble() * 3, close });
            }
            return bars;
        }

        // A low, a bounce, then a lower low on weaker momentum, and a bounce that makes it a pivot.
        public static List<double[]> LowerLowOnWeakerMomentum()
        {
            // After 80 rising bars: down 40, up 12, then down 15, so the second low lies 3 below
            // the first. The last 4 rising bars make it a pivot.
            return Legs((80, 0.5), (10, -4), (6, 2), (10, -1.5), (4, 2));
        }

        // A low, a bounce, a shallow dip, a bounce, then a lower low on momentum weaker than the first low's only.
        public static List<double[]> LowerLowPastAShallowDip()
        {
            // Down 40, up 16, a 3-point dip, up 10.3 (the odd count of 5 keeps one extra +0.3),
            // then down 24. The final low ends 0.7 below the first.
            return Legs((80, 0.5), (10, -4), (8, 2), (2, -1.5), (5, 2), (12, -2), (4, 2));
        }

        // A spike up that turns back down.
        public static List<double[]> SpikeThatTurns()
        {
            // Flat, up 24 over 4 bars, down 25 over 10, then flat.
            return Legs((80, 0), (4, 6), (10, -2.5), (10, 0));
        }

        // The bar (0-based) of the lowest low among bars first to last.
        public static int LowestBar(List<double[]> bars, int first, int last)
        {
            // Column 2 is the low. The strict < keeps the earliest bar on a tie.
            int lowest = first;
            for (int i = first; i <= last; i++)
                if (bars[i][2] < bars[lowest][2])
                    lowest = i;
            return lowest;
        }
    }
}
