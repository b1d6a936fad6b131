/*
 * Computes position-sizing and risk-of-ruin figures for four user-defined rows (A to D) and draws
 * them as two text columns in the indicator's own panel. Each bar's prices are fed into a
 * RiskofRuinExt.RevAmounts instance, and a per-unit risk value is read back from it. The chosen
 * scenario (InputType) picks which inputs are used and which closed-form formula runs: target ruin
 * percentage to dollars risked, dollars risked to ruin percentage, or units to dollars and ruin
 * percentage. Results go to DrawSituation, which formats and places them and can also write them
 * into eight plot series. Inputs of the two unused scenarios are zeroed on bar 0, so only the
 * active scenario's rows are shown.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.SuperDom;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript;
using NinjaTrader.Core.FloatingPoint;
using NinjaTrader.NinjaScript.DrawingTools;
using Raw=NinjaTrader.Data;
#endregion

namespace NinjaTrader.NinjaScript.Indicators.CynoRa
{
    /// <summary>
    /// Indicator that draws up to four rows of risk figures in its own panel; row visibility
    /// depends on which input properties are nonzero after the first-bar reset in OnBarUpdate.
    /// </summary>
    public class BrivovikRiskOfRuin : Indicator
    {		
		#region private variables
		/// <summary>
		/// Account size in dollars. It is the numerator of the RiskOfRuin formula and the
		/// multiplier in the exponent of the other two formulas; the setter floors it at 0.
		/// </summary>
		private double 					portfolioSize = 100000;
		/// <summary>
		/// Scenario selector read by both switches in OnBarUpdate.
		/// </summary>
		private RiskofRuinExt.BrivovikScenarioRR inputType;
		/// <summary>
		/// Win rate held as a percentage (55 means 0.55 once divided by 100). Together with wLRatio
		/// it sets the log term ln(1-p) - ln(p*w) that every formula uses.
		/// </summary>
		private double 					winPercent 				= 55;
		private double 					wLRatio					= 1.5;
		
		/// <summary>
		/// Target risk-of-ruin percentages for rows A to D, used only by the RiskOfRuin scenario; 1
		/// means 1 %.
		/// </summary>
		private double					riskRuinA				= 0;
		private double					riskRuinB				= 0;
		private double					riskRuinC				= 0;
		private double					riskRuinD				= 0;
		private bool					usePercent				= false;
		/// <summary>
		/// Dollar risk per trade for rows A to D, or percent of portfolioSize when usePercent is
		/// set; converted to dollars in place on bar 0.
		/// </summary>
		private double					riskTradeA				= 0;
		private double					riskTradeB				= 0;
		private double					riskTradeC				= 0;
		private double					riskTradeD				= 0;
		/// <summary>
		/// Unit counts per trade for rows A to D, multiplied by riskPerUnit in the UnitsPerTrade
		/// scenario.
		/// </summary>
		private double					unitsPerTradeA			= 0;
		private double					unitsPerTradeB			= 0;
		private double					unitsPerTradeC			= 0;
		private double					unitsPerTradeD			= 0;
		/// <summary>
		/// Value read from mRevs on each bar from bar 50 on; every unit/dollar conversion in
		/// OnBarUpdate divides or multiplies by it.
		/// </summary>
		private double					riskPerUnit				= 0;
		/// <summary>
		/// Row colours copied from the even-numbered plots on bar 0, so text and lines follow the
		/// user's plot colour settings.
		/// </summary>
		private System.Windows.Media.Brush  					color1;
		private System.Windows.Media.Brush  					color2;
		private System.Windows.Media.Brush  					color3;
		private System.Windows.Media.Brush  					color4;
		
		private NinjaTrader.Gui.Tools.SimpleFont 				textFont 				= new NinjaTrader.Gui.Tools.SimpleFont("Arial", 8);
		
		/// <summary>
		/// When true, DrawSituation also writes the computed values into the plot series for the
		/// current bar.
		/// </summary>
		private bool					setPlots				= false;
		/// <summary>
		/// Horizontal positions of the two text columns, passed to Draw.Text as bars-ago offsets,
		/// so 15 places column 1 fifteen bars left of the current bar.
		/// </summary>
		private int						column1X				= 15;
		private int						column2X				= 5;
		
		/// <summary>
		/// Created in Configure and fed one bar at a time by OnBarUpdate; the per-unit risk is read
		/// back from it with getVal.
		/// </summary>
		private RiskofRuinExt.RevAmounts mRevs;
		
		#endregion
		
		#region Display divided levels
		/// <summary>
		/// Draws two columns of four rows each. Row A sits at y 4.5 with a line at 4, down to row D
		/// at 1.5 with a line at 1. displayType selects the format: 1 is whole dollars, 2 is a
		/// percentage with an optional "&lt;" prefix from the matching bounded flag, 3 is a plain
		/// number that switches to scientific notation at one million. The tags are fixed, so each
		/// call replaces the previous bar's text and lines instead of adding more.
		/// </summary>
		protected void DrawSituation(string first, string second,
									 int displayType1, 
									 double RPT1, double RPT2, double RPT3, double RPT4,
									 int displayType2,
									 double UPT1, double UPT2, double UPT3, double UPT4,
									 bool bounded1, bool bounded2, bool bounded3, bool bounded4){
			// Transparent markers at y 5 and y 0.5 with auto-scale on, so the panel's vertical
			// range always covers all four rows even if some rows are hidden.
			Draw.Text(this, "tag0t", true, "--", Column1X,  5, 0, System.Windows.Media.Brushes.Transparent, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
			Draw.Text(this, "tag0b", true, "--", Column1X,  0.5, 0, System.Windows.Media.Brushes.Transparent, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);

		
			// The first column also draws the row separator lines in every case, so they appear
			// whichever format is chosen.
			switch(displayType1){
				case 1:
					// A row is shown only if any of its three inputs is nonzero; after the bar-0
					// reset, only the active scenario's inputs can pass this test.
					if(RiskRuinA != 0 || RiskTradeA != 0 || UnitsPerTradeA != 0){
						Draw.Text(this, "tag1", true, String.Format(first + " ${0:n0}", RPT1), Column1X,  4.5, 0, color1, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						Draw.HorizontalLine(this, "HL1", true, 4, color1, DashStyleHelper.Solid, 1);
					}
					if(RiskRuinB != 0 || RiskTradeB != 0 || UnitsPerTradeB != 0){
						Draw.Text(this, "tag2", true, String.Format(first + " ${0:n0}", RPT2), Column1X,  3.5, 0, color2, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						Draw.HorizontalLine(this, "HL2", true, 3, color2, DashStyleHelper.Solid, 1);
					}
					if(RiskRuinC != 0 || RiskTradeC != 0 || UnitsPerTradeC != 0){
						Draw.Text(this, "tag3", true, String.Format(first + " ${0:n0}", RPT3), Column1X,  2.5, 0, color3, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						Draw.HorizontalLine(this, "HL3", true, 2, color3, DashStyleHelper.Solid, 1);
					}
					if(RiskRuinD != 0 || RiskTradeD != 0 || UnitsPerTradeD != 0){
						Draw.Text(this, "tag4", true, String.Format(first + " ${0:n0}", RPT4), Column1X,  1.5, 0, color4, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						Draw.HorizontalLine(this, "HL4", true, 1, color4, DashStyleHelper.Solid, 1);
					}
					// The first column goes to the even plot slots 0, 2, 4 and 6, and the second
					// column to the odd slots. Without SetPlots these series are left unset.
					if(SetPlots){
						Values[0][0] = RPT1;
						Values[2][0] = RPT2;
						Values[4][0] = RPT3;
						Values[6][0] = RPT4;
					}
					break;
				// Percentage format. Bounded rows were floored at 0.01 by the caller and are shown
				// as "< 0.01 %"; the others follow below.
				case 2:
					if(RiskRuinA != 0 || RiskTradeA != 0 || UnitsPerTradeA != 0){
						Draw.HorizontalLine(this, "HL1", true, 4, color1, DashStyleHelper.Solid, 1);
					}
					if(RiskRuinB != 0 || RiskTradeB != 0 || UnitsPerTradeB != 0){
						Draw.HorizontalLine(this, "HL2", true, 3, color2, DashStyleHelper.Solid, 1);
					}
					if(RiskRuinC != 0 || RiskTradeC != 0 || UnitsPerTradeC != 0){
						Draw.HorizontalLine(this, "HL3", true, 2, color3, DashStyleHelper.Solid, 1);
					}
					if(RiskRuinD != 0 || RiskTradeD != 0 || UnitsPerTradeD != 0){
						Draw.HorizontalLine(this, "HL4", true, 1, color4, DashStyleHelper.Solid, 1);
					}
					// Either the bounded block or the !bounded block draws each tag, never both,
					// because the flags are complementary.
					if(bounded1){
						if(RiskRuinA != 0 || RiskTradeA != 0 || UnitsPerTradeA != 0){
							Draw.Text(this, "tag1", true, String.Format(first + " < {0:n2} %", RPT1), Column1X,  4.5, 0, color1, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(bounded2){
						if(RiskRuinB != 0 || RiskTradeB != 0 || UnitsPerTradeB != 0){
							Draw.Text(this, "tag2", true, String.Format(first + " < {0:n2} %", RPT2), Column1X,  3.5, 0, color2, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(bounded3){
						if(RiskRuinC != 0 || RiskTradeC != 0 || UnitsPerTradeC != 0){
							Draw.Text(this, "tag3", true, String.Format(first + " < {0:n2} %", RPT3), Column1X,  2.5, 0, color3, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(bounded4){
						if(RiskRuinD != 0 || RiskTradeD != 0 || UnitsPerTradeD != 0){
							Draw.Text(this, "tag4", true, String.Format(first + " < {0:n2} %", RPT4), Column1X,  1.5, 0, color4, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(!bounded1){
						if(RiskRuinA != 0 || RiskTradeA != 0 || UnitsPerTradeA != 0){
							// Values below 1 keep two decimals and larger ones are rounded, so 0.5
							// shows as "0.50 %" and 12.3 shows as "12 %".
							String str = RPT1 < 1 ? String.Format(first + " {0:n2} %", RPT1) : String.Format(first + " {0:n0} %", RPT1);
							Draw.Text(this, "tag1", true, str, Column1X,  4.5, 0, color1, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(!bounded2){
						if(RiskRuinB != 0 || RiskTradeB != 0 || UnitsPerTradeB != 0){
							String str = RPT2 < 1 ? String.Format(first + " {0:n2} %", RPT2) : String.Format(first + " {0:n0} %", RPT2);
							Draw.Text(this, "tag2", true, str, Column1X,  3.5, 0, color2, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(!bounded3){
						if(RiskRuinC != 0 || RiskTradeC != 0 || UnitsPerTradeC != 0){
							String str = RPT3 < 1 ? String.Format(first + " {0:n2} %", RPT3) : String.Format(first + " {0:n0} %", RPT3);
							Draw.Text(this, "tag3", true, str, Column1X,  2.5, 0, color3, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(!bounded4){
						if(RiskRuinD != 0 || RiskTradeD != 0 || UnitsPerTradeD != 0){
							String str = RPT4 < 1 ? String.Format(first + " {0:n2} %", RPT4) : String.Format(first + " {0:n0} %", RPT4);
							Draw.Text(this, "tag4", true, str, Column1X,  1.5, 0, color4, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(SetPlots){
						Values[0][0] = RPT1;
						Values[2][0] = RPT2;
						Values[4][0] = RPT3;
						Values[6][0] = RPT4;
					}
					break;
				// Plain-number format; 2500000 becomes "2.50E+006" while 2500 becomes "2,500".
				case 3:
					if(RiskRuinA != 0 || RiskTradeA != 0 || UnitsPerTradeA != 0){
						String str = RPT1 >= 1000000 ? String.Format(first + " {0:E2}", RPT1) : String.Format(first + " {0:n0}", RPT1);
						Draw.Text(this, "tag1", true, str, Column1X,  4.5, 0, color1, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						Draw.HorizontalLine(this, "HL1", true, 4, color1, DashStyleHelper.Solid, 1);
					}
					if(RiskRuinB != 0 || RiskTradeB != 0 || UnitsPerTradeB != 0){
						String str = RPT2 >= 1000000 ? String.Format(first + " {0:E2}", RPT2) : String.Format(first + " {0:n0}", RPT2);
						Draw.Text(this, "tag2", true, str, Column1X,  3.5, 0, color2, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						Draw.HorizontalLine(this, "HL2", true, 3, color2, DashStyleHelper.Solid, 1);
					}
					if(RiskRuinC != 0 || RiskTradeC != 0 || UnitsPerTradeC != 0){
						String str = RPT3 >= 1000000 ? String.Format(first + " {0:E2}", RPT3) : String.Format(first + " {0:n0}", RPT3);
						Draw.Text(this, "tag3", true, str, Column1X,  2.5, 0, color3, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						Draw.HorizontalLine(this, "HL3", true, 2, color3, DashStyleHelper.Solid, 1);
					}
					if(RiskRuinD != 0 || RiskTradeD != 0 || UnitsPerTradeD != 0){
						String str = RPT4 >= 1000000 ? String.Format(first + " {0:E2}", RPT4) : String.Format(first + " {0:n0}", RPT4);
						Draw.Text(this, "tag4", true, str, Column1X,  1.5, 0, color4, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						Draw.HorizontalLine(this, "HL4", true, 1, color4, DashStyleHelper.Solid, 1);
					}
					if(SetPlots){
						Values[0][0] = RPT1;
						Values[2][0] = RPT2;
						Values[4][0] = RPT3;
						Values[6][0] = RPT4;
					}
					break;
			}
			
			// The second column uses the same visibility tests and formats but its own "u" tags
			// and Column2X, and it draws no horizontal lines.
			switch(displayType2){
				case 1:
					if(RiskRuinA != 0 || RiskTradeA != 0 || UnitsPerTradeA != 0){
						Draw.Text(this, "tag1u", true, String.Format(second + " ${0:n0}", UPT1), Column2X,  4.5, 0, color1, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
					}
					if(RiskRuinB != 0 || RiskTradeB != 0 || UnitsPerTradeB != 0){
						Draw.Text(this, "tag2u", true, String.Format(second + " ${0:n0}", UPT2), Column2X,  3.5, 0, color2, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
					}
					if(RiskRuinC != 0 || RiskTradeC != 0 || UnitsPerTradeC != 0){
						Draw.Text(this, "tag3u", true, String.Format(second + " ${0:n0}", UPT3), Column2X,  2.5, 0, color3, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
					}
					if(RiskRuinD != 0 || RiskTradeD != 0 || UnitsPerTradeD != 0){
						Draw.Text(this, "tag4u", true, String.Format(second + " ${0:n0}", UPT4), Column2X,  1.5, 0, color4, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
					}
					// Second-column values fill the odd plot slots, pairing with the even slots
					// filled above.
					if(SetPlots){
						Values[1][0] = UPT1;
						Values[3][0] = UPT2;
						Values[5][0] = UPT3;
						Values[7][0] = UPT4;
					}
					break;
				// Same bounded handling as the first column, and it uses the same bounded flags,
				// so both columns are treated as one clamped value per row.
				case 2:
					if(bounded1){
						if(RiskRuinA != 0 || RiskTradeA != 0 || UnitsPerTradeA != 0){
							Draw.Text(this, "tag1u", true, String.Format(second + " < {0:n2} %", UPT1), Column2X,  4.5, 0, color1, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(bounded2){
						if(RiskRuinB != 0 || RiskTradeB != 0 || UnitsPerTradeB != 0){
							Draw.Text(this, "tag2u", true, String.Format(second + " < {0:n2} %", UPT2), Column2X,  3.5, 0, color2, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(bounded3){
						if(RiskRuinC != 0 || RiskTradeC != 0 || UnitsPerTradeC != 0){
							Draw.Text(this, "tag3u", true, String.Format(second + " < {0:n2} %", UPT3), Column2X,  2.5, 0, color3, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(bounded4){
						if(RiskRuinD != 0 || RiskTradeD != 0 || UnitsPerTradeD != 0){
							Draw.Text(this, "tag4u", true, String.Format(second + " < {0:n2} %", UPT4), Column2X,  1.5, 0, color4, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(!bounded1){
						if(RiskRuinA != 0 || RiskTradeA != 0 || UnitsPerTradeA != 0){
							String str = UPT1 < 1 ? String.Format(second + " {0:n2} %", UPT1) : String.Format(second + " {0:n0} %", UPT1);
							Draw.Text(this, "tag1u", true, str, Column2X,  4.5, 0, color1, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(!bounded2){
						if(RiskRuinB != 0 || RiskTradeB != 0 || UnitsPerTradeB != 0){
							String str = UPT2 < 1 ? String.Format(second + " {0:n2} %", UPT2) : String.Format(second + " {0:n0} %", UPT2);
							Draw.Text(this, "tag2u", true, str, Column2X,  3.5, 0, color2, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(!bounded3){
						if(RiskRuinC != 0 || RiskTradeC != 0 || UnitsPerTradeC != 0){
							String str = UPT3 < 1 ? String.Format(second + " {0:n2} %", UPT3) : String.Format(second + " {0:n0} %", UPT3);
							Draw.Text(this, "tag3u", true, str, Column2X,  2.5, 0, color3, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(!bounded4){
						if(RiskRuinD != 0 || RiskTradeD != 0 || UnitsPerTradeD != 0){
							String str = UPT4 < 1 ? String.Format(second + " {0:n2} %", UPT4) : String.Format(second + " {0:n0} %", UPT4);
							Draw.Text(this, "tag4u", true, str, Column2X,  1.5, 0, color4, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
						}
					}
					if(SetPlots){
						Values[1][0] = UPT1;
						Values[3][0] = UPT2;
						Values[5][0] = UPT3;
						Values[7][0] = UPT4;
					}
					break;
				// Used for unit counts, which can grow very large when riskPerUnit is small.
				case 3:
					if(RiskRuinA != 0 || RiskTradeA != 0 || UnitsPerTradeA != 0){
						String str = UPT1 >= 1000000 ? String.Format(second + " {0:E2}", UPT1) : String.Format(second + " {0:n0}", UPT1);
						Draw.Text(this, "tag1u", true, str, Column2X,  4.5, 0, color1, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
					}
					if(RiskRuinB != 0 || RiskTradeB != 0 || UnitsPerTradeB != 0){
						String str = UPT2 >= 1000000 ? String.Format(second + " {0:E2}", UPT2) : String.Format(second + " {0:n0}", UPT2);
						Draw.Text(this, "tag2u", true, str, Column2X,  3.5, 0, color2, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
					}
					if(RiskRuinC != 0 || RiskTradeC != 0 || UnitsPerTradeC != 0){
						String str = UPT3 >= 1000000 ? String.Format(second + " {0:E2}", UPT3) : String.Format(second + " {0:n0}", UPT3);
						Draw.Text(this, "tag3u", true, str, Column2X,  2.5, 0, color3, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
					}
					if(RiskRuinD != 0 || RiskTradeD != 0 || UnitsPerTradeD != 0){
						String str = UPT4 >= 1000000 ? String.Format(second + " {0:E2}", UPT4) : String.Format(second + " {0:n0}", UPT4);
						Draw.Text(this, "tag4u", true, str, Column2X,  1.5, 0, color4, textFont, System.Windows.TextAlignment.Center, System.Windows.Media.Brushes.Transparent, System.Windows.Media.Brushes.Transparent,5);
					}
					if(SetPlots){
						Values[1][0] = UPT1;
						Values[3][0] = UPT2;
						Values[5][0] = UPT3;
						Values[7][0] = UPT4;
					}
					break;
			}
		}
		#endregion
		
		#region OnStateChange()
		/// <summary>
		/// SetDefaults registers the eight plots whose colours become the row colours. Configure
		/// creates mRevs, which must exist before the first OnBarUpdate call.
		/// </summary>
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description	= @"Brivovik Risk of Ruin";
				Name		= "BrivovikRiskOfRuin";
				// OnBarUpdate runs on every price change of the forming bar, so the current bar's
				// values are reloaded into mRevs and redrawn repeatedly.
				Calculate 	= Calculate.OnPriceChange;
				IsOverlay 	= false;
				DisplayInDataBox = true;
				DrawOnPricePanel = true;
				DrawHorizontalGridLines = true;
				DrawVerticalGridLines = true;
				PaintPriceMarkers = true;
				ScaleJustification = NinjaTrader.Gui.Chart.ScaleJustification.Left;
				//Disable this property if your indicator requires custom values that cumulate with each new market data event. 
				//See Help Guide for additional information.
				IsSuspendedWhileInactive = true;
				// Plots come in pairs per row: the even index holds the first column's value and
				// sets the row colour, and the odd index holds the second column's value.
				AddPlot(new Stroke(System.Windows.Media.Brushes.Blue), PlotStyle.TriangleUp, "1 Color/Value");
				AddPlot(new Stroke(System.Windows.Media.Brushes.Blue), PlotStyle.TriangleUp, "1 Value");
				AddPlot(new Stroke(System.Windows.Media.Brushes.DarkGreen), PlotStyle.TriangleUp, "2 Color/Value");
				AddPlot(new Stroke(System.Windows.Media.Brushes.DarkGreen), PlotStyle.TriangleUp, "2 Value");
				AddPlot(new Stroke(System.Windows.Media.Brushes.Maroon), PlotStyle.TriangleUp, "3 Color/Value");
				AddPlot(new Stroke(System.Windows.Media.Brushes.Maroon), PlotStyle.TriangleUp, "3 Value");
				AddPlot(new Stroke(System.Windows.Media.Brushes.Crimson), PlotStyle.TriangleUp, "4 Color/Value");
				AddPlot(new Stroke(System.Windows.Media.Brushes.Crimson), PlotStyle.TriangleUp, "4 Value");
			}
			else if (State == State.Configure)
			{
				// Fresh instance per configuration, so a reload starts it with no bar data.
				mRevs = new RiskofRuinExt.RevAmounts(30,false);				
				// Platform licence check, made once during configuration.
				VendorLicense(@"SampleVendor", "BrivovikRiskofRuin", "vendor.example", "support@vendor.example");
			}
		}
		#endregion
		
        /// <summary>
        /// Feeds every bar into mRevs and then, from bar 50 on, reads the per-unit risk, runs the
        /// selected scenario's formula for rows A to D, and hands the results to DrawSituation. Bar
        /// 0 also captures colours and clears the inputs of the unused scenarios.
        /// </summary>
        protected override void OnBarUpdate()
        {
			// Switches drawing to the indicator's panel before any Draw call runs below.
			DrawOnPricePanel = false;
			
			// One-time setup on the first bar; the resets here change the property values
			// themselves, so they persist for the rest of the run.
			if(CurrentBar == 0){
				color1 		= Plots[0].Pen.Brush;
				color2 		= Plots[2].Pen.Brush;
				color3 		= Plots[4].Pen.Brush;
				color4 		= Plots[6].Pen.Brush;
				
				// Zeroing the other two input sets makes DrawSituation's nonzero tests depend only
				// on the active scenario; for example, RiskPerTrade clears all RiskRuin and
				// UnitsPerTrade values.
				switch(InputType){
					case RiskofRuinExt.BrivovikScenarioRR.RiskOfRuin:
						RiskTradeA 		= 0;
						RiskTradeB 		= 0;
						RiskTradeC 		= 0;
						RiskTradeD 		= 0;
						UnitsPerTradeA 	= 0;
						UnitsPerTradeB 	= 0;
						UnitsPerTradeC 	= 0;
						UnitsPerTradeD 	= 0;
						break;
					case RiskofRuinExt.BrivovikScenarioRR.RiskPerTrade:
						RiskRuinA 		= 0;
						RiskRuinB 		= 0;
						RiskRuinC 		= 0;
						RiskRuinD 		= 0;
						UnitsPerTradeA 	= 0;
						UnitsPerTradeB 	= 0;
						UnitsPerTradeC 	= 0;
						UnitsPerTradeD 	= 0;
						break;
					case RiskofRuinExt.BrivovikScenarioRR.UnitsPerTrade:
						RiskRuinA 		= 0;
						RiskRuinB 		= 0;
						RiskRuinC 		= 0;
						RiskRuinD 		= 0;
						RiskTradeA 		= 0;
						RiskTradeB 		= 0;
						RiskTradeC 		= 0;
						RiskTradeD 		= 0;
						break;
				}

				// Turns percentages into dollars once, so a RiskTradeA of 2 with a portfolio of
				// 100000 becomes 2000. Every later bar then treats RiskTradeA as dollars.
				if(UsePercent && inputType == RiskofRuinExt.BrivovikScenarioRR.RiskPerTrade){
					RiskTradeA = portfolioSize * (RiskTradeA/100.00);
					RiskTradeB = portfolioSize * (RiskTradeB/100.00);
					RiskTradeC = portfolioSize * (RiskTradeC/100.00);
					RiskTradeD = portfolioSize * (RiskTradeD/100.00);
				}
			}

			// The BrivovikRevAmt DLL calls are coded to be NinjaTrader compatible so they will behave properly no matter what direction the bars total on the chart 
			// is set.  If the calls to this DLL are ever migrated for another platform, special care must taken to ensure that the arrays and lists are 
			// oriented like the NinjaTrader ones.
			int dateFormat = Int32.Parse(Time[0].ToString("yyyyMMdd"));
			// The bar time becomes an eight-digit year-month-day integer. It is loaded with the
			// OHLC values at the 1-based bar index, and krev then processes that same index.
			mRevs.loadData((float) Open[0] , (float) High[0], (float) Low[0], (float) Close[0] , 
							CurrentBar+1, dateFormat);
			
			mRevs.krev(CurrentBar+1);	// process the bar we have loaded (index is the 1 based chart index)
			
			// Bars before 50 are still loaded and processed above but produce no output, so mRevs
			// has history before the first read.
			if(CurrentBar < 50){return;}
			
			// getVal index 9 is used for Range bars and for any bar type not listed below; index 4
			// is used for Tick and the time-based types.
			if(BarsPeriod.BarsPeriodType == BarsPeriodType.Range){
				riskPerUnit = mRevs.getVal(9, CurrentBar+1);
			}else if(BarsPeriod.BarsPeriodType == BarsPeriodType.Tick){
				riskPerUnit = mRevs.getVal(4, CurrentBar+1);
			}else if(	BarsPeriod.BarsPeriodType == BarsPeriodType.Minute 		|| 
						BarsPeriod.BarsPeriodType == BarsPeriodType.Day 		|| 
						BarsPeriod.BarsPeriodType == BarsPeriodType.Week 		|| 
						BarsPeriod.BarsPeriodType == BarsPeriodType.Year 		|| 
						BarsPeriod.BarsPeriodType == BarsPeriodType.Month 	||
						BarsPeriod.BarsPeriodType == BarsPeriodType.Second			)
			{
				riskPerUnit = mRevs.getVal(4, CurrentBar+1);
			}else
			{
				riskPerUnit = mRevs.getVal(9, CurrentBar+1);
			}
			
			// Writes the raw and two-decimal rounded per-unit risk to the output window on each
			// update.
			Print(riskPerUnit);
			Print(Math.Round(riskPerUnit,2));
			
			// Every branch uses L = ln(1-p) - ln(p*w), with p = winPercent/100 and w = wLRatio.
			// With the defaults, L = ln(0.45) - ln(0.825), which is about -0.606.
			switch(inputType){
					case RiskofRuinExt.BrivovikScenarioRR.RiskOfRuin:
						// Solves ruin = e^(portfolio*L/risk) for risk. With the defaults and
						// RiskRuinA = 1: ln(0.01)/L is about 7.60, so R1 is about 100000/7.60, or
						// 13161 dollars. A zero target gives ln(0) = -infinity and R = 0.
						double R1 = portfolioSize / (Math.Log(riskRuinA/100.00) / (Math.Log(1-(winPercent/100.00)) - (Math.Log(winPercent/100.00*wLRatio))));
						double R2 = portfolioSize / (Math.Log(riskRuinB/100.00) / (Math.Log(1-(winPercent/100.00)) - (Math.Log(winPercent/100.00*wLRatio))));
						double R3 = portfolioSize / (Math.Log(riskRuinC/100.00) / (Math.Log(1-(winPercent/100.00)) - (Math.Log(winPercent/100.00*wLRatio))));
						double R4 = portfolioSize / (Math.Log(riskRuinD/100.00) / (Math.Log(1-(winPercent/100.00)) - (Math.Log(winPercent/100.00*wLRatio))));
						
						// Dollars per trade divided by per-unit risk gives units; a riskPerUnit of
						// 0 makes these infinite.
						double U1 = R1/riskPerUnit;
						double U2 = R2/riskPerUnit;
						double U3 = R3/riskPerUnit;
						double U4 = R4/riskPerUnit;
						
						// Dollars go in column 1 as "$" text and units go in column 2 in plain or
						// scientific format; the bounded flags are unused for these formats.
						DrawSituation("RPT","UPT",
										1, R1, R2, R3, R4,
										3, U1, U2, U3, U4,
										false, false, false, false);
						break;
					case RiskofRuinExt.BrivovikScenarioRR.RiskPerTrade:
						// The inverse of the RiskOfRuin formula, as a percentage: with the
						// defaults and RiskTradeA = 13161, the exponent is 100000*(-0.606)/13161,
						// or about -4.605, so RoR1 is about 1 %. A positive L, for example p = 0.4
						// and w = 1, gives values above 100.
						double RoR1 = Math.Pow(Math.E,portfolioSize*(Math.Log(1-(winPercent/100.00))-Math.Log(winPercent/100.00*wLRatio))/RiskTradeA)*100;
						double RoR2 = Math.Pow(Math.E,portfolioSize*(Math.Log(1-(winPercent/100.00))-Math.Log(winPercent/100.00*wLRatio))/RiskTradeB)*100;
						double RoR3 = Math.Pow(Math.E,portfolioSize*(Math.Log(1-(winPercent/100.00))-Math.Log(winPercent/100.00*wLRatio))/RiskTradeC)*100;
						double RoR4 = Math.Pow(Math.E,portfolioSize*(Math.Log(1-(winPercent/100.00))-Math.Log(winPercent/100.00*wLRatio))/RiskTradeD)*100;
						
						// Units affordable at the given dollar risk per trade.
						double UoR1 = RiskTradeA / riskPerUnit;
						double UoR2 = RiskTradeB / riskPerUnit;
						double UoR3 = RiskTradeC / riskPerUnit;
						double UoR4 = RiskTradeD / riskPerUnit;
						
						// Caps at 100 %, the maximum a ruin probability can show.
						if(RoR1 > 100){RoR1 = 100;}
						if(RoR2 > 100){RoR2 = 100;}
						if(RoR3 > 100){RoR3 = 100;}
						if(RoR4 > 100){RoR4 = 100;}
						bool bounded1 = false;
						bool bounded2 = false;
						bool bounded3 = false;
						bool bounded4 = false;
						// Floors tiny probabilities at 0.01 and flags them so DrawSituation prints
						// "< 0.01 %". A zero RiskTradeA gives an exponent of -infinity, RoR1 = 0,
						// and then this floor.
						if(RoR1 < .01){
							RoR1 = .01;
							bounded1 = true;
						}
						if(RoR2 < .01){
							RoR2 = .01;
							bounded2 = true;
						}
						// Rows C and D skip the floor when the value is exactly 0, so a zero-risk
						// row C or D keeps 0 instead of 0.01.
						if(RoR3 < .01 && RoR3 != 0){
							RoR3 = .01;
							bounded3 = true;
						}
						if(RoR4 < .01 && RoR4 != 0){
							RoR4 = .01;
							bounded4 = true;
						}
						
						// Ruin percentage in column 1 with row lines, and units in column 2.
						DrawSituation("RoR","UPT",
										2, RoR1, RoR2, RoR3, RoR4,
										3, UoR1, UoR2, UoR3, UoR4,
										bounded1, bounded2, bounded3, bounded4);
						break;
					case RiskofRuinExt.BrivovikScenarioRR.UnitsPerTrade:
						// Converts units to dollars, so 2 units at a riskPerUnit of 500 give an
						// RPT1 of 1000.
						double RPT1 = UnitsPerTradeA * riskPerUnit;
						double RPT2 = UnitsPerTradeB * riskPerUnit;
						double RPT3 = UnitsPerTradeC * riskPerUnit;
						double RPT4 = UnitsPerTradeD * riskPerUnit;
						
						// Same ruin formula applied to the derived dollars; for RPT1 = 1000 the
						// exponent is about -60.6, so UoRpt1 is far below 0.01 and is floored
						// below.
						double UoRpt1 = Math.Pow(Math.E,portfolioSize*(Math.Log(1-(winPercent/100.00))-Math.Log(winPercent/100.00*wLRatio))/RPT1)*100;
						double UoRpt2 = Math.Pow(Math.E,portfolioSize*(Math.Log(1-(winPercent/100.00))-Math.Log(winPercent/100.00*wLRatio))/RPT2)*100;
						double UoRpt3 = Math.Pow(Math.E,portfolioSize*(Math.Log(1-(winPercent/100.00))-Math.Log(winPercent/100.00*wLRatio))/RPT3)*100;
						double UoRpt4 = Math.Pow(Math.E,portfolioSize*(Math.Log(1-(winPercent/100.00))-Math.Log(winPercent/100.00*wLRatio))/RPT4)*100;
						
						// Unlike the RiskPerTrade branch, all four rows are floored here,
						// including values of exactly 0.
						if(UoRpt1 > 100){UoRpt1 = 100;}
						if(UoRpt2 > 100){UoRpt2 = 100;}
						if(UoRpt3 > 100){UoRpt3 = 100;}
						if(UoRpt4 > 100){UoRpt4 = 100;}
						bool rbounded1 = false;
						bool rbounded2 = false;
						bool rbounded3 = false;
						bool rbounded4 = false;
						if(UoRpt1 < .01){
							UoRpt1 = .01;
							rbounded1 = true;
						}
						if(UoRpt2 < .01){
							UoRpt2 = .01;
							rbounded2 = true;
						}
						if(UoRpt3 < .01){
							UoRpt3 = .01;
							rbounded3 = true;
						}
						if(UoRpt4 < .01){
							UoRpt4 = .01;
							rbounded4 = true;
						}
						
						// Ruin percentage goes in column 1 and the derived dollar risk goes in
						// column 2 in "$" format.
						DrawSituation("RoR","RPT",
										2, UoRpt1, UoRpt2, UoRpt3, UoRpt4,
										1, RPT1, RPT2, RPT3, RPT4,
										rbounded1, rbounded2, rbounded3, rbounded4);
						break;
			}
		}

		#region Properties
        /// <summary>
        /// Only the first four plot slots get named accessors; slots 4 to 7 are reachable through
        /// Values alone.
        /// </summary>
        [Browsable(false)]	// this line prevents the data series from being displayed in the indicator properties dialog, do not remove
        [XmlIgnore()]		// this line ensures that the indicator can be saved/recovered as part of a chart template, do not remove
        public NinjaTrader.NinjaScript.Series<double> Plot0
        {
            get { return Values[0]; }
        }

        [Browsable(false)]	// this line prevents the data series from being displayed in the indicator properties dialog, do not remove
        [XmlIgnore()]		// this line ensures that the indicator can be saved/recovered as part of a chart template, do not remove
        public NinjaTrader.NinjaScript.Series<double> Plot1
        {
            get { return Values[1]; }
        }

        [Browsable(false)]	// this line prevents the data series from being displayed in the indicator properties dialog, do not remove
        [XmlIgnore()]		// this line ensures that the indicator can be saved/recovered as part of a chart template, do not remove
        public NinjaTrader.NinjaScript.Series<double> Plot2
        {
            get { return Values[2]; }
        }

        [Browsable(false)]	// this line prevents the data series from being displayed in the indicator properties dialog, do not remove
        [XmlIgnore()]		// this line ensures that the indicator can be saved/recovered as part of a chart template, do not remove
        public NinjaTrader.NinjaScript.Series<double> Plot3
        {
            get { return Values[3]; }
        }
		
        /// <summary>
        /// Selects which scenario branch OnBarUpdate runs and which input set survives the bar-0
        /// reset.
        /// </summary>
        [Description("Choose a Moving Average type.")]
        public RiskofRuinExt.BrivovikScenarioRR InputType
        {
            get { return inputType; }
            set { inputType = value; }
        }
        [Description("")]
        public double PortfolioSize
        {
            get { return portfolioSize; }
            // Negative sizes are stored as 0, which makes every formula's result 0 or e^0.
            set { portfolioSize 	= Math.Max(0, value); }
        }
        [Description("Max value of 67 can be used")]
        public double WinPercent
        {
            get { return winPercent; }
            // Stored in the range 0 to 67, so entering 80 keeps 67.
            set { winPercent 	= Math.Max(0, Math.Min(67, value)); }
        }
        [Description("Max value of 2.6 can be used")]
        public double WLRatio
        {
            get { return wLRatio; }
            // Stored in the range 0 to 2.6.
            set { wLRatio 	= Math.Max(0, Math.Min(2.6, value)); }
        }
		/// <summary>
		/// Writing values into the plots makes each bar's figures available per bar in the data
		/// box, while the drawn text shows only the latest.
		/// </summary>
		[Description("Allows you to view the historical values in the databox but compresses most recent display")]
        public bool SetPlots
        {
            get { return setPlots; }
            set { setPlots = value; }
        }
        /// <summary>
        /// Bars-ago offset used as the x position of every column-1 text object.
        /// </summary>
        [Description("Changes the display location of column 1")]
        public int Column1X
        {
            get { return column1X; }
            set { column1X 	= value; }
        }
        [Description("Changes the display location of column 2")]
        public int Column2X
        {
            get { return column2X; }
            set { column2X 	= value; }
        }
        /// <summary>
        /// Negative inputs are stored as 0, and a value of 0 hides the row unless another input of
        /// the same row is nonzero.
        /// </summary>
        [Description("")]
        public double RiskRuinA
        {
            get { return riskRuinA; }
            set { riskRuinA = Math.Max(0, value); }
        }
        [Description("")]
        public double RiskRuinB
        {
            get { return riskRuinB; }
            set { riskRuinB = Math.Max(0, value); }
        }
        [Description("")]
        public double RiskRuinC
        {
            get { return riskRuinC; }
            set { riskRuinC = Math.Max(0, value); }
        }
        [Description("")]
        public double RiskRuinD
        {
            get { return riskRuinD; }
            set { riskRuinD = Math.Max(0, value); }
        }
        /// <summary>
        /// Read only on bar 0 and only in the RiskPerTrade scenario, where it converts RiskTradeA
        /// to RiskTradeD from percent to dollars.
        /// </summary>
        [Description("set to 0 to not use percents")]
        public bool UsePercent
        {
            get { return usePercent; }
            set { usePercent = value; }
        }
        /// <summary>
        /// Interpreted as dollars, or as percent of PortfolioSize when UsePercent is set; 0 leaves
        /// the row hidden in RiskPerTrade mode.
        /// </summary>
        [Description("")]
        public double RiskTradeA
        {
            get { return riskTradeA; }
            set { riskTradeA = Math.Max(0, value); }
        }
        [Description("")]
        public double RiskTradeB
        {
            get { return riskTradeB; }
            set { riskTradeB = Math.Max(0, value); }
        }
        [Description("")]
        public double RiskTradeC
        {
            get { return riskTradeC; }
            set { riskTradeC = Math.Max(0, value); }
        }
        [Description("")]
        public double RiskTradeD
        {
            get { return riskTradeD; }
            set { riskTradeD = Math.Max(0, value); }
        }
        /// <summary>
        /// Multiplied by the per-unit risk from mRevs to give the dollar risk in UnitsPerTrade
        /// mode.
        /// </summary>
        [Description("")]
        public double UnitsPerTradeA
        {
            get { return unitsPerTradeA; }
            set { unitsPerTradeA = Math.Max(0, value); }
        }
        [Description("")]
        public double UnitsPerTradeB
        {
            get { return unitsPerTradeB; }
            set { unitsPerTradeB = Math.Max(0, value); }
        }
        [Description("")]
        public double UnitsPerTradeC
        {
            get { return unitsPerTradeC; }
            set { unitsPerTradeC = Math.Max(0, value); }
        }
        [Description("")]
        public double UnitsPerTradeD
        {
            get { return unitsPerTradeD; }
            set { unitsPerTradeD = Math.Max(0, value); }
        }
		#endregion
    }
}

#region NinjaScript generated code. Neither change nor remove.


#endregion
