/*
 * Checks two momentum engines, KCD and KPO, run side by side on synthetic daily bars from Chart.
 * Feed hands each bar to both engines and runs a per-bar check only when both report the bar done.
 * The tests cover several behaviours: divergences pinned to the two lowest or highest pivots,
 * bridging over a shallow dip, peak-out offsets that point back to the momentum maximum, silence
 * on a steady trend, full reset when bar numbers restart, and recomputation when the same bar
 * number is loaded again.
 */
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

        // KEES with CynoRa's default entry settings.
        private static KEES NewKEES()
        {
            return new KEES(1, 9, 3, 1, false, 5, false, true, 5, 1, false, true, true, true);
        }

        // Hands the bars to both engines as CynoRa does, and calls afterBar with each bar's index once both ran.
        private static void Feed(KCD kcd, KPO kpo, List<double[]> bars, Action<int> afterBar)
        {
            for (int i = 0; i < bars.Count; i++)
            {
                DateTime time = Chart.Start.AddDays(i);
                // The date goes in as an eight-digit year-month-day integer, and each bar is one
                // day after the one before it.
                int date = int.Parse(time.ToString("yyyyMMdd"));
                double[] bar = bars[i];
                kcd.loadData((float)bar[0], (float)bar[1], (float)bar[2], (float)bar[3], i + 1, date, time);
                kpo.loadData((float)bar[0], (float)bar[1], (float)bar[2], (float)bar[3], i + 1, date, time);
                // The single & evaluates both calls, so KPO still processes the bar even when KCD
                // returns false; with && its state would fall behind KCD's.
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
            // LowestBar's index is 0-based, and the +1 turns it into the 1-based bar number that
            // loadData received. The first pivot is searched in indexes 80 to 95 and the second
            // from 96 to the end.
            int first = Chart.LowestBar(lows, 80, 95) + 1;
            int second = Chart.LowestBar(lows, 96, lows.Count - 1) + 1;
            KCD kcd = NewKCD();
            KPO kpo = NewKPO();
            List<int[]> kcdFound = new List<int[]>();
            List<int[]> kpoFound = new List<int[]>();
            Feed(kcd, kpo, bars, i =>
            {
                // The flag pair for the opposite direction must stay false on every completed bar:
                // PosD/KPOPosD on the lows chart, and NegD/KPONegD on the mirrored chart.
                Assert.False(highs ? kcd.NegD || kpo.KPONegD : kcd.PosD || kpo.KPOPosD);
                if (kcd.PosD || kcd.NegD)
                    kcdFound.Add(new[] { kcd.DivergeStart, kcd.DivergeEnd, kcd.IsBridging ? 1 : 0 });
                if (kpo.KPOPosD || kpo.KPONegD)
                    kpoFound.Add(new[] { kpo.DivergeStart, kpo.DivergeEnd, kpo.IsBridging ? 1 : 0 });
            });
            // Exactly one report per engine is allowed: start at the first pivot, end at the
            // second, and not bridging (0).
            Assert.Equal(new[] { new[] { first, second, 0 } }, kcdFound);
            Assert.Equal(new[] { new[] { first, second, 0 } }, kpoFound);
        }

        [Fact]
        public void DivergenceBridgesOverAShallowDipOnlyUnderTheBridgeRules()
        {
            List<double[]> bars = Chart.LowerLowPastAShallowDip();
            KCD kcd = NewKCD();
            KPO kpo = NewKPO();
            List<int[]> found = new List<int[]>();
            Feed(kcd, kpo, bars, i =>
            {
                // A row is added on any bar where any flag fires. Each cell holds DivergeStart
                // only for a bridging NegD and 0 otherwise, so a non-bridging report would show up
                // as a 0.
                if (kcd.NegD || kcd.PosD || kpo.KPONegD || kpo.KPOPosD)
                    found.Add(new[] { kcd.NegD && kcd.IsBridging ? kcd.DivergeStart : 0, kpo.KPONegD && kpo.IsBridging ? kpo.DivergeStart : 0 });
            });
            int first = Chart.LowestBar(bars, 80, 95) + 1;
            // One row from one bar is expected, in which both engines bridge from the first low.
            Assert.Equal(new[] { new[] { first, first } }, found);

            // This differs from NewKCD only in the last argument, and with it false this chart
            // must produce no divergence at all.
            KCD unbridged = new KCD(1, false, 0, 2, 8, 89, 2, 55, .03f, 50, 100, 2.4f, 90, 2, 25, true, 2, false);
            Feed(unbridged, NewKPO(), bars, i => Assert.False(unbridged.NegD || unbridged.PosD));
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
                // KcdMP counts bars back from the current entry. For example, with 40 values
                // recorded and KcdMP 3, the peak sits at index 36. Only the first peak-out is
                // kept.
                if (kcd.KcdP >= 0 && kcdPeak < 0)
                    kcdPeak = kcdValues.Count - 1 - kcd.KcdMP;
                if (kpo.PeakOutHisto != -1 && kpoPeak < 0)
                {
                    kpoPeak = kpoValues.Count - 1 - kpo.PeakOutHisto;
                    Assert.True(kpo.HPeak);
                }
            });
            // The indexes refer to completed bars in the recorded lists, not to bar numbers, so
            // the maximum's index is comparable with the computed peak.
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
            // Out of 150 bars, both engines return true on exactly 83; on the other 67, at least
            // one of them returns false.
            Assert.Equal(150 - 67, bars);
        }

        [Fact]
        public void EnginesStartOverWhenBarsRestart()
        {
            // The restarted set sees 120 bars and then a second wave whose bar numbers begin again
            // at 1. The fresh set sees only the second wave. Matching outputs therefore show that
            // a falling bar number clears all earlier state.
            List<double[]> before = Chart.Wave(120, 1);
            List<double[]> after = Chart.Wave(100, 2);
            KCD restarted = NewKCD();
            DevStops restartedStops = new DevStops(30, 21, 10, false);
            RiskofRuinExt.RevAmounts restartedRevs = new RiskofRuinExt.RevAmounts(30, false);
            KCD fresh = NewKCD();
            DevStops freshStops = new DevStops(30, 21, 10, false);
            RiskofRuinExt.RevAmounts freshRevs = new RiskofRuinExt.RevAmounts(30, false);
            KEES restartedKees = NewKEES();
            KEES freshKees = NewKEES();
            // What CynoRa reads of KEES.
            Func<KEES, string> signals = kees => string.Join(" ", kees.lSIG_81, kees.sSIG_81, kees.lperm1, kees.lperm2, kees.sperm1, kees.sperm2, kees.permStoLong, kees.permStoShort);
            Action<KCD, DevStops, RiskofRuinExt.RevAmounts, KEES, double[], int> load = (kcd, stops, revs, kees, bar, barNum) =>
            {
                // Every bar carries the same date and time, so only the bar number can signal the
                // restart.
                kcd.loadData((float)bar[0], (float)bar[1], (float)bar[2], (float)bar[3], barNum, 20260302, Chart.Start);
                kcd.kcd(barNum);
                stops.loadData((float)bar[0], (float)bar[1], (float)bar[2], (float)bar[3], barNum, 20260302);
                stops.kstop(barNum);
                revs.loadData((float)bar[0], (float)bar[1], (float)bar[2], (float)bar[3], barNum, 20260302);
                revs.krev(barNum);
                kees.loadData((float)bar[0], (float)bar[1], (float)bar[2], (float)bar[3], barNum, 20260302);
                kees.kees(barNum, 2, true);
            };
            for (int i = 0; i < before.Count; i++)
                load(restarted, restartedStops, restartedRevs, restartedKees, before[i], i + 1);
            for (int i = 0; i < after.Count; i++)
            {
                load(restarted, restartedStops, restartedRevs, restartedKees, after[i], i + 1);
                load(fresh, freshStops, freshRevs, freshKees, after[i], i + 1);
                Assert.Equal(fresh.kxkcdval, restarted.kxkcdval);
                Assert.Equal(fresh.NegD || fresh.PosD, restarted.NegD || restarted.PosD);
                Assert.Equal(fresh.KcdP, restarted.KcdP);
                // The KEES signals are compared from the second bar after the restart onward.
                if (i > 0)
                    Assert.Equal(signals(freshKees), signals(restartedKees));
                // The stop and reversal figures are compared only once i exceeds 30, which matches
                // the 30 both were built with.
                if (i > 30)
                {
                    Assert.Equal(freshStops.getVal(4.4f, i + 1), restartedStops.getVal(4.4f, i + 1));
                    Assert.Equal(freshRevs.getVal(4, i + 1), restartedRevs.getVal(4, i + 1));
                }
            }
        }

        [Fact]
        public void RepeatCallOnTheSameBarIsNoNewBar()
        {
            List<double[]> bars = Chart.Wave(80, 1);
            KCD kcd = NewKCD();
            KPO kpo = NewKPO();
            // Newbar must be true on every bar both engines completed during the normal feed.
            Feed(kcd, kpo, bars, i => Assert.True(kcd.Newbar && kpo.Newbar));
            double[] last = bars[bars.Count - 1];
            float before = kpo.kxpoval;
            // Reloading the last bar number with high and close raised by 20 must recompute that
            // same bar: Newbar stays false, while the value changes.
            kpo.loadData((float)last[0], (float)last[1] + 20, (float)last[2], (float)last[3] + 20, bars.Count, 20260302, Chart.Start);
            kpo.kpo(bars.Count);
            Assert.False(kpo.Newbar);
            Assert.NotEqual(before, kpo.kxpoval);
        }
    }
}
