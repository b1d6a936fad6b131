/*
 * Runs the BrivovikRiskOfRuin panel on an 80-bar wave under each input mode and checks its plotted
 * values and drawn labels against closed-form figures. Run turns plots on, sets the bar period
 * type, applies the test's settings and runs the panel through Chart. Figure rebuilds RevAmounts
 * over the same bars to get the per-unit figure that converts a dollar risk into units. The checks
 * show that the 100000 in the formulas is the capital the panel works from.
 */
using System;
using System.Collections.Generic;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.Indicators.CynoRa;
using RiskofRuinExt;
using Xunit;

namespace NinjaTrader.Custom.Tests
{
    public class RiskOfRuinTests
    {
        private static readonly List<double[]> Bars = Chart.Wave(80, 5);

        // ln(1 - win) - ln(win x ratio) at the default 55 % and 1.5
        private static readonly double Edge = Math.Log(0.45) - Math.Log(0.55 * 1.5);

        private static BrivovikRiskOfRuin Run(Action<BrivovikRiskOfRuin> settings, BarsPeriodType period = BarsPeriodType.Minute)
        {
            BrivovikRiskOfRuin panel = new BrivovikRiskOfRuin { SetPlots = true };
            panel.BarsPeriod.BarsPeriodType = period;
            settings(panel);
            return Chart.Run(panel, Bars);
        }

        // RevAmounts' figure on the last bar: the average true range plus that many deviations.
        private static double Figure(float deviations)
        {
            RevAmounts revs = new RevAmounts(30, false);
            for (int i = 0; i < Bars.Count; i++)
            {
                revs.loadData((float)Bars[i][0], (float)Bars[i][1], (float)Bars[i][2], (float)Bars[i][3], i + 1, 20260302);
                revs.krev(i + 1);
            }
            return revs.getVal(deviations, Bars.Count);
        }

        [Fact]
        public void RiskOfRuinGivesRiskPerTradeAndUnitsPerTrade()
        {
            var panel = Run(p =>
            {
                p.InputType = BrivovikScenarioRR.RiskOfRuin;
                p.RiskRuinA = 1;
                p.RiskRuinB = 5;
            });
            // For a 1 % ruin chance, ln 0.01 / Edge ≈ −4.605 / −0.606 ≈ 7.6, so the risk per trade
            // is 100000 / 7.6 ≈ 13,160.
            double riskA = 100000 / (Math.Log(0.01) / Edge);
            double riskB = 100000 / (Math.Log(0.05) / Edge);
            Assert.Equal(riskA, panel.Values[0][0], 6);
            Assert.Equal(riskB, panel.Values[2][0], 6);
            // Units per trade is the risk divided by the 4-deviation figure and is plotted in
            // Values[1].
            Assert.Equal(riskA / Figure(4), panel.Values[1][0], 3);
            Assert.Equal(string.Format("RPT ${0:n0}", riskA), panel.DrawObjects["tag1"].Text);
            Assert.Equal(string.Format("UPT {0:n0}", riskA / Figure(4)), panel.DrawObjects["tag1u"].Text);
            Assert.Equal(4, panel.DrawObjects["HL1"].Price);
            Assert.True(panel.DrawObjects.ContainsKey("HL2"));
            // Only two scenarios are set, so no third label or fourth line may be drawn.
            Assert.False(panel.DrawObjects.ContainsKey("tag3") || panel.DrawObjects.ContainsKey("HL4"));
        }

        [Fact]
        public void RiskPerTradeInPercentGivesBoundedRiskOfRuin()
        {
            var panel = Run(p =>
            {
                p.InputType = BrivovikScenarioRR.RiskPerTrade;
                p.UsePercent = true;
                p.RiskTradeA = 1;
                p.RiskTradeB = 50;
            });
            // In percent mode 1 becomes 1 % of 100000 = 1000, and 50 becomes 50000.
            Assert.Equal(1000, panel.RiskTradeA);
            // exp(100 × −0.606) is far below 0.01 %, so the panel shows the floor 0.01 and a "<"
            // label.
            Assert.Equal("RoR < 0.01 %", panel.DrawObjects["tag1"].Text);
            Assert.Equal(0.01, panel.Values[0][0]);
            // exp(2 × −0.606) × 100 ≈ 29.8, which is drawn rounded as "RoR 30 %".
            Assert.Equal(Math.Exp(100000 * Edge / 50000) * 100, panel.Values[2][0], 6);
            Assert.Equal("RoR 30 %", panel.DrawObjects["tag2"].Text);
            Assert.Equal(50000 / Figure(4), panel.Values[3][0], 3);

            var losing = Run(p =>
            {
                p.InputType = BrivovikScenarioRR.RiskPerTrade;
                // At 30 % wins and a 1:1 ratio, the edge is ln 0.7 − ln 0.3 ≈ +0.85, so the
                // exponential exceeds 1 and the risk of ruin is held at 100.
                p.WinPercent = 30;
                p.WLRatio = 1;
                p.RiskTradeA = 20000;
            });
            // Without UsePercent, the 20000 is kept as dollars.
            Assert.Equal(20000, losing.RiskTradeA);
            Assert.Equal(100, losing.Values[0][0]);
            Assert.Equal("RoR 100 %", losing.DrawObjects["tag1"].Text);
        }

        [Fact]
        public void UnitsPerTradeGivesRiskPerTradeAndRiskOfRuin()
        {
            var panel = Run(p =>
            {
                p.InputType = BrivovikScenarioRR.UnitsPerTrade;
                p.UnitsPerTradeA = 2000;
            });
            // This runs the other direction: the dollar risk is units times the 4-deviation
            // figure, and the risk of ruin follows from exp(100000 × Edge / risk).
            double risk = 2000 * Figure(4);
            Assert.Equal(risk, panel.Values[1][0], 3);
            Assert.Equal(string.Format("RPT ${0:n0}", risk), panel.DrawObjects["tag1u"].Text);
            Assert.Equal(Math.Exp(100000 * Edge / risk) * 100, panel.Values[0][0], 4);
        }

        [Fact]
        public void RangeBarsTakeTheWiderFigure()
        {
            var panel = Run(p =>
            {
                p.InputType = BrivovikScenarioRR.UnitsPerTrade;
                p.UnitsPerTradeA = 2;
            }, BarsPeriodType.Range);
            // Range bars use the 9-deviation figure in place of 4, so the same units carry a
            // larger dollar risk.
            Assert.Equal(2 * Figure(9), panel.Values[1][0], 3);
            Assert.True(Figure(9) > Figure(4));
        }
    }
}
