/*
 * Runs the CynoRa indicator through Chart.Run on made-up bars and checks what it leaves behind:
 * the values in its output series, the objects it draws by tag, the notices it sends and its
 * colour settings. Run builds a fresh indicator, applies optional settings and feeds it every bar.
 * BarsSet turns a bars-ago series into the 0-based bars that hold a nonzero value. Stops replays
 * the same bars into a DevStops, so the tests can compare stop values bar by bar. Each test builds
 * its own indicators, so no state carries from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using CaltaDex;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
using Xunit;

namespace NinjaTrader.Custom.Tests
{
    public class CynoRaTests
    {
        private static NinjaTrader.NinjaScript.Indicators.CynoRa.CynoRa Run(List<double[]> bars, Action<NinjaTrader.NinjaScript.Indicators.CynoRa.CynoRa> settings = null)
        {
            NinjaTrader.NinjaScript.Indicators.CynoRa.CynoRa cynoRa = new NinjaTrader.NinjaScript.Indicators.CynoRa.CynoRa();
            // The settings act on the new indicator before Chart.Run moves it through any state.
            settings?.Invoke(cynoRa);
            return Chart.Run(cynoRa, bars);
        }

        // The bars (0-based) on which the series holds something.
        private static List<int> BarsSet(Indicator indicator, Series<double> series)
        {
            // CurrentBar - bar turns a 0-based bar into bars ago. With CurrentBar 299, bar 0 is
            // read as series[299] and bar 299 as series[0]. A value of exactly 0 counts as not
            // set.
            return Enumerable.Range(0, indicator.CurrentBar + 1).Where(bar => series[indicator.CurrentBar - bar] != 0).ToList();
        }

        // DevStops fed the bars as CynoRa feeds it at its default stop setting 3 (a fast average of 13 bars).
        private static DevStops Stops(List<double[]> bars, Action<DevStops, int> afterBar = null)
        {
            DevStops stops = new DevStops(30, 21, 13, false);
            for (int i = 0; i < bars.Count; i++)
            {
                // Bar numbers go in 1-based (i + 1), and kstop runs right after loadData, so
                // afterBar sees the stops as they stand once bar i is taken.
                stops.loadData((float)bars[i][0], (float)bars[i][1], (float)bars[i][2], (float)bars[i][3], i + 1, 20260302);
                stops.kstop(i + 1);
                afterBar?.Invoke(stops, i);
            }
            return stops;
        }

        private static Color ColorOf(Brush brush)
        {
            // Throws InvalidCastException for any brush other than a SolidColorBrush.
            return ((SolidColorBrush)brush).Color;
        }

        [Fact]
        public void EntryDartsMarkEachSignalAsFirstFilteredOrUnfiltered()
        {
            var cynoRa = Run(Chart.Wave(300, 1));
            List<int> longs = BarsSet(cynoRa, cynoRa.LongEntry);
            List<int> shorts = BarsSet(cynoRa, cynoRa.ShortEntry);
            Assert.NotEmpty(longs);
            Assert.NotEmpty(shorts);
            foreach (int bar in longs)
            {
                double kind = cynoRa.LongEntry[cynoRa.CurrentBar - bar];
                DrawObject dart = cynoRa.DrawObjects["LongTriangle" + bar];
                Assert.Equal(kind == 3 ? "Diamond" : "TriangleUp", dart.Kind);
                // Kind 1 takes the first-dart colour and kind 2 the filtered colour; any other
                // kind, 3 included, takes the plain dart colour.
                Assert.Equal(ColorOf(kind == 1 ? cynoRa.FirstLongDartsColor : kind == 2 ? cynoRa.FilteredLongDartColor : cynoRa.LongDartsColor), ColorOf(dart.Brush));
                // The dart price must lie strictly below the bar's low. The short darts checked
                // below must lie above the high.
                Assert.True(dart.Price < cynoRa.Low[cynoRa.CurrentBar - bar]);
            }
            foreach (int bar in shorts)
            {
                double kind = cynoRa.ShortEntry[cynoRa.CurrentBar - bar];
                DrawObject dart = cynoRa.DrawObjects["ShortTriangle" + bar];
                Assert.Equal(kind == 3 ? "Diamond" : "TriangleDown", dart.Kind);
                Assert.Equal(ColorOf(kind == 1 ? cynoRa.FirstShortDartsColor : kind == 2 ? cynoRa.FilteredShortDartColor : cynoRa.ShortDartsColor), ColorOf(dart.Brush));
                Assert.True(dart.Price > cynoRa.High[cynoRa.CurrentBar - bar]);
            }
            // Where only one series is set on a bar, the other reads 0, so Math.Max gives that
            // signal's kind. At least one signal on the chart must be a kind-1 (first) signal.
            Assert.Contains(1.0, longs.Concat(shorts).Select(bar => Math.Max(cynoRa.LongEntry[cynoRa.CurrentBar - bar], cynoRa.ShortEntry[cynoRa.CurrentBar - bar])));
        }

        [Fact]
        public void EntryFilterOffLeavesNoFilteredDartsAndEntrySettingOffLeavesNone()
        {
            var filtered = Run(Chart.Wave(300, 1));
            var unfiltered = Run(Chart.Wave(300, 1), c => c.CynoRaEntryFilterSetting = 0);
            var off = Run(Chart.Wave(300, 1), c => c.CynoRaEntrySetting = 0);
            Func<Indicator, Series<double>, List<double>> kinds = (indicator, series) => BarsSet(indicator, series).Select(bar => series[indicator.CurrentBar - bar]).ToList();
            Assert.Contains(2.0, kinds(filtered, filtered.LongEntry).Concat(kinds(filtered, filtered.ShortEntry)));
            // With the entry filter setting at 0, no signal is marked filtered (kind 2).
            Assert.DoesNotContain(2.0, kinds(unfiltered, unfiltered.LongEntry).Concat(kinds(unfiltered, unfiltered.ShortEntry)));
            // The filter changes only how long entries are marked, not which bars they fall on.
            Assert.Equal(BarsSet(filtered, filtered.LongEntry), BarsSet(unfiltered, unfiltered.LongEntry));
            Assert.Empty(BarsSet(off, off.LongEntry).Concat(BarsSet(off, off.ShortEntry)));
            Assert.DoesNotContain(off.DrawObjects.Keys, tag => tag.Contains("Triangle"));
        }

        [Fact]
        public void KCDArrowsMarkItsDivergenceAndPeakOut()
        {
            List<double[]> bars = Chart.LowerLowOnWeakerMomentum();
            var cynoRa = Run(bars);
            int divergence = BarsSet(cynoRa, cynoRa.BullDivArrows).Single();
            // The legs run 80, 10 and 6 bars, so bars 0 to 95 come before the second decline. The
            // arrow is expected one bar after the lowest low from bar 96 on.
            Assert.Equal(Chart.LowestBar(bars, 96, bars.Count - 1) + 1, divergence);
            Assert.Equal("ArrowUp", cynoRa.DrawObjects["KCD Bull Div" + divergence].Kind);
            Assert.Equal(ColorOf(cynoRa.BullArrowsColor), ColorOf(cynoRa.DrawObjects["KCD Bull Div" + divergence].Brush));
            // The divergence series holds 2 on the arrow's bar.
            Assert.Equal(2, cynoRa.BullDivArrows[cynoRa.CurrentBar - divergence]);
            int peakOut = BarsSet(cynoRa, cynoRa.BullPeakArrows).Single();
            Assert.True(cynoRa.DrawObjects.ContainsKey("KCD Low Peak" + peakOut));
            Assert.Empty(BarsSet(cynoRa, cynoRa.BearDivArrows).Concat(BarsSet(cynoRa, cynoRa.BearPeakArrows)));

            var bridging = Run(Chart.LowerLowPastAShallowDip());
            // The chart whose lower low comes past a shallow dip is expected to give no bull
            // divergence arrow at the default settings.
            Assert.Empty(BarsSet(bridging, bridging.BullDivArrows));

            var off = Run(bars, c => c.MomentumSensitivity = 0);
            Assert.Empty(BarsSet(off, off.BullDivArrows).Concat(BarsSet(off, off.BullPeakArrows)));
            // With MomentumSensitivity at 0, no drawing with a KCD or KPO tag is left.
            Assert.DoesNotContain(off.DrawObjects.Keys, tag => tag.StartsWith("KCD") || tag.StartsWith("KPO"));
        }

        [Fact]
        public void KPOArrowsMarkItsDivergenceAndPeakOut()
        {
            // Mirroring about 2000 turns the bullish chart's lows into highs, so a bear divergence
            // is expected instead.
            List<double[]> bars = Chart.Mirrored(Chart.LowerLowOnWeakerMomentum());
            var cynoRa = Run(bars);
            int divergence = BarsSet(cynoRa, cynoRa.BearDivArrows).Single();
            Assert.Equal("ArrowDown", cynoRa.DrawObjects["KPO Bear Div" + divergence].Kind);
            Assert.True(cynoRa.DrawObjects["KPO Bear Div" + divergence].Price > cynoRa.High[cynoRa.CurrentBar - divergence]);

            var spike = Run(Chart.SpikeThatTurns());
            // At least one KPO high-peak drawing must be a down arrow whose bar holds 2 in
            // BearPeakArrows.
            Assert.Contains(spike.DrawObjects.Values, drawn => drawn.Tag.StartsWith("KPO High Peak") && drawn.Kind == "ArrowDown"
                && spike.BearPeakArrows[spike.CurrentBar - drawn.Bar] == 2);

            var off = Run(Chart.SpikeThatTurns(), c => c.MomentumSensitivity = 0);
            Assert.Empty(BarsSet(off, off.BearPeakArrows));
        }

        [Fact]
        public void StopDotsKeepTheLastTenBarsOrAll()
        {
            List<double[]> bars = Chart.Wave(120, 3);
            var lastTen = Run(bars, c => c.Dots = BrivovikPrivateLabelDotsOption.Last_Ten);
            var all = Run(bars, c => c.Dots = BrivovikPrivateLabelDotsOption.All);
            var off = Run(bars);
            // Wave(120, 3) has bars 0 to 119, so the last ten are bars 110 to 119.
            List<int> lastTenBars = Enumerable.Range(110, 10).ToList();
            Assert.Equal(lastTenBars, BarsSet(lastTen, lastTen.Hash1));
            Assert.Equal(lastTenBars, BarsSet(lastTen, lastTen.Hash2));
            Assert.Equal(lastTenBars, BarsSet(lastTen, lastTen.OppHash1).Union(BarsSet(lastTen, lastTen.InvOppHash1)).OrderBy(bar => bar));
            // On each of those bars, exactly one of OppHash1 and InvOppHash1 is set.
            Assert.Empty(BarsSet(lastTen, lastTen.OppHash1).Intersect(BarsSet(lastTen, lastTen.InvOppHash1)));
            // Enumerable.Range(30, 90) is bars 30 to 119: with All, every bar from bar 30 on has a
            // dot.
            Assert.Equal(Enumerable.Range(30, 90), BarsSet(all, all.Hash1));
            for (int barsAgo = 0; barsAgo < 10; barsAgo++)
            {
                Assert.Equal(all.Hash1[barsAgo], lastTen.Hash1[barsAgo]);
                Assert.Equal(all.OppHash2[barsAgo], lastTen.OppHash2[barsAgo]);
            }
            // The default Dots setting leaves the dot series empty.
            Assert.Empty(BarsSet(off, off.Hash1).Concat(BarsSet(off, off.OppHash1)));
            Stops(bars, (stops, bar) =>
            {
                if (bar >= 30)
                    Assert.Equal(stops.getVal(4.4f, bar + 1), all.Hash1[all.CurrentBar - bar], 3);
            });

            // A steady trend with too few swings to look back on still gets its dots.
            var trend = Run(Chart.Legs((120, 0.7)), c => c.Dots = BrivovikPrivateLabelDotsOption.All);
            Assert.Equal(Enumerable.Range(30, 90), BarsSet(trend, trend.Hash1));
        }

        [Fact]
        public void RiskIndicatorAndKaosRatioTextsStandBesideTheStops()
        {
            List<double[]> bars = Chart.Wave(120, 3);
            var cynoRa = Run(bars);
            DevStops stops = Stops(bars);
            DrawObject revVal1 = cynoRa.DrawObjects["RevVal1"];
            DrawObject revVal2 = cynoRa.DrawObjects["RevVal2"];
            // The texts are getRevVal at 4.4 and 9.0 on the last bar, rounded to 2 places and
            // formatted with the current culture.
            Assert.Equal(Math.Round(stops.getRevVal(4.4f, bars.Count), 2).ToString(), revVal1.Text);
            Assert.Equal(Math.Round(stops.getRevVal(9.0f, bars.Count), 2).ToString(), revVal2.Text);
            // RevVal1 stands 3 bars before the last bar.
            Assert.Equal(cynoRa.CurrentBar - 3, revVal1.Bar);
            double kaosRatio = double.Parse(cynoRa.DrawObjects["RelRisk"].Text);
            Assert.True(kaosRatio > 0);
            // The RelRisk text lies halfway between the two stop texts' prices.
            Assert.Equal((revVal1.Price + revVal2.Price) / 2, cynoRa.DrawObjects["RelRisk"].Price, 6);
        }

        [Theory]
        [InlineData(BrivovikPrivateLabelAlertEnum.Off, "")]
        [InlineData(BrivovikPrivateLabelAlertEnum.Text, "Alert")]
        [InlineData(BrivovikPrivateLabelAlertEnum.Sound, "Sound")]
        [InlineData(BrivovikPrivateLabelAlertEnum.Email, "Mail")]
        [InlineData(BrivovikPrivateLabelAlertEnum.Text_Email, "Alert Mail")]
        [InlineData(BrivovikPrivateLabelAlertEnum.All, "Alert Mail")]
        public void AlertsGoOutAsTheAlertSettingSays(BrivovikPrivateLabelAlertEnum setting, string kinds)
        {
            var cynoRa = Run(Chart.Wave(300, 1), c =>
            {
                c.Brivovik_Alert = setting;
                c.Brivovik_Alert_Email = "trader@localhost";
                c.Dots = BrivovikPrivateLabelDotsOption.Last_Ten;
            });
            // The distinct notice kinds are sorted and joined with spaces. Off gives an empty
            // string, since no notice goes out. All gives the same "Alert Mail" as Text_Email, so
            // no Sound notice is expected from it.
            Assert.Equal(kinds, string.Join(" ", cynoRa.Notices.Select(notice => notice.Kind).Distinct().OrderBy(kind => kind)));
            if (setting == BrivovikPrivateLabelAlertEnum.Off)
                return;
            string said = string.Join("\n", cynoRa.Notices.Select(notice => notice.Text));
            // The text checks are skipped for Sound.
            if (setting != BrivovikPrivateLabelAlertEnum.Sound)
            {
                Assert.Contains("Brivovik Private Label Long Signal", said);
                Assert.Contains("Brivovik Private Label Short Signal", said);
                Assert.Contains("Stop Level", said);
            }
            Assert.All(cynoRa.Notices.Where(notice => notice.Kind == "Mail"), notice =>
            {
                Assert.Equal("trader@localhost", notice.Recipient);
                // The stub instrument's name, ES, is the symbol expected in the mail header.
                Assert.StartsWith("CynoRa Alert: Symbol: ES\nAlert: ", notice.Text);
            });
        }

        [Fact]
        public void ColourSettingsAreKeptAsStringsAndReadBack()
        {
            var cynoRa = new NinjaTrader.NinjaScript.Indicators.CynoRa.CynoRa();
            var serialized = typeof(NinjaTrader.NinjaScript.Indicators.CynoRa.CynoRa).GetProperties().Where(property => property.Name.EndsWith("Serialize")).ToList();
            // Exactly 11 public properties end in "Serialize".
            Assert.Equal(11, serialized.Count);
            foreach (var property in serialized)
            {
                // Each one pairs with the brush property of the same name without "Serialize". If
                // that property did not exist, GetProperty would return null and GetValue would
                // throw.
                var brush = typeof(NinjaTrader.NinjaScript.Indicators.CynoRa.CynoRa).GetProperty(property.Name.Replace("Serialize", ""));
                Assert.Equal(Serialize.BrushToString((Brush)brush.GetValue(cynoRa)), property.GetValue(cynoRa));
                // Setting the string must replace the paired brush with opaque colour 10 20 30
                // (hex), and the string must read back unchanged.
                property.SetValue(cynoRa, "#FF102030");
                Assert.Equal(Color.FromRgb(0x10, 0x20, 0x30), ColorOf((Brush)brush.GetValue(cynoRa)));
                Assert.Equal("#FF102030", property.GetValue(cynoRa));
            }
        }
    }
}
