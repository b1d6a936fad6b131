using System;
using System.Collections.Generic;
using System.Linq;
using CaltaDex;
using Xunit;

namespace NinjaTrader.Custom.Tests
{
    // KCD and KPO with the settings CynoRa gives them at MomentumSensitivity 3.
    public class MomentumEngineTests
    {
        private static KCD NewKCD()
        {
            return new KCD(1, false, 0, 2, 8, 89, 2, 55, .03f, 50, 100, 2.4f, 90, 2, 25, true, 2, true);
        }

        private static KPO NewKPO()
        {
            return new KPO(1, false, 0, 2, 8, 89, 2, 55, .03f, 50, 100, 2.65f, 90, 235, 2, 1, true, 2, true);
        }

        // Hands the bars to both engines as CynoRa does, and calls afterBar with each bar's index once both ran.
        private static void Feed(KCD kcd, KPO kpo, List<double[]> bars, Action<int> afterBar)
        {
            for (int i = 0; i < bars.Count; i++)
            {
                DateTime time = Chart.Start.AddDays(i);
                int date = int.Parse(time.ToString("yyyyMMdd"));
                double[] bar = bars[i];
                kcd.loadData((float)bar[0], (float)bar[1], (float)bar[2], (float)bar[3], i + 1, date, time);
                kpo.loadData((float)bar[0], (float)bar[1], (float)bar[2], (float)bar[3], i + 1, date, time);
                if (kcd.kcd(i + 1) & kpo.kpo(i + 1))
                    afterBar(i);
            }
        }

        [Fact]
        public void LowerLowOnWeakerMomentumIsABullishDivergenceOnTheTwoLows()
        {
            AssertDivergenceOnTheTwoPivots(false);
        }

        [Fact]
        public void HigherHighOnWeakerMomentumIsABearishDivergenceOnTheTwoHighs()
        {
            AssertDivergenceOnTheTwoPivots(true);
        }

        // The lows' bars, or upside down the highs' bars, stand as the divergence's two pivots (1-based).
        private static void AssertDivergenceOnTheTwoPivots(bool highs)
        {
            List<double[]> lows = Chart.LowerLowOnWeakerMomentum();
            List<double[]> bars = highs ? Chart.Mirrored(lows) : lows;
            int first = Chart.LowestBar(lows, 80, 95) + 1;
            int second = Chart.LowestBar(lows, 96, lows.Count - 1) + 1;
            KCD kcd = NewKCD();
            KPO kpo = NewKPO();
            List<int[]> kcdFound = new List<int[]>();
            List<int[]> kpoFound = new List<int[]>();
            Feed(kcd, kpo, bars, i =>
            {
                Assert.False(highs ? kcd.NegD || kpo.KPONegD : kcd.PosD || kpo.KPOPosD);
                if (kcd.PosD || kcd.NegD)
                    kcdFound.Add(new[] { kcd.DivergeStart, kcd.DivergeEnd, kcd.IsBridging ? 1 : 0 });
                if (kpo.KPOPosD || kpo.KPONegD)
                    kpoFound.Add(new[] { kpo.DivergeStart, kpo.DivergeEnd, kpo.IsBridging ? 1 : 0 });
            });
            Assert.Equal(new[] { new[] { first, second, 0 } }, kcdFound);
            Assert.Equal(new[] { new[] { first, second, 0 } }, kpoFound);
        }

        [Fact]
        public void SpikeThatTurnsPeaksOutPointingBackAtItsMomentumPeak()
        {
            KCD kcd = NewKCD();
            KPO kpo = NewKPO();
            List<float> kcdValues = new List<float>();
            List<float> kpoValues = new List<float>();
            int kcdPeak = -1;
            int kpoPeak = -1;
            Feed(kcd, kpo, Chart.SpikeThatTurns(), i =>
            {
                kcdValues.Add(kcd.kxkcdval);
                kpoValues.Add(kpo.kxpoval);
                if (kcd.KcdP >= 0 && kcdPeak < 0)
                    kcdPeak = kcdValues.Count - 1 - kcd.KcdMP;
                if (kpo.PeakOutHisto != -1 && kpoPeak < 0)
                {
                    kpoPeak = kpoValues.Count - 1 - kpo.PeakOutHisto;
                    Assert.True(kpo.HPeak);
                }
            });
            Assert.Equal(kcdValues.IndexOf(kcdValues.Max()), kcdPeak);
            Assert.Equal(kpoValues.IndexOf(kpoValues.Max()), kpoPeak);
        }

        [Fact]
        public void SteadyTrendGivesNoDivergence()
        {
            KCD kcd = NewKCD();
            KPO kpo = NewKPO();
            int bars = 0;
            Feed(kcd, kpo, Chart.Legs((150, 0.7)), i =>
            {
                bars++;
                Assert.False(kcd.PosD || kcd.NegD || kpo.KPOPosD || kpo.KPONegD);
            });
            Assert.Equal(150 - 67, bars);
        }
    }
}
