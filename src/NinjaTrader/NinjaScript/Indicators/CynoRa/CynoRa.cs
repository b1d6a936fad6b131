/*
 * Turns each bar's open, high, low and close into entry marks, momentum arrows, stop-level plots
 * and risk texts by feeding the bar to five CaltaDex calculators and reading back their results.
 * OnStateChange adds six hash plots in SetDefaults; at DataLoaded it maps the clamped integer
 * settings onto parameter sets, builds mKEES, mKCD, mKPO, mDS and mKSW, and creates the signal
 * series. OnBarUpdate runs the same fixed order on every call: load the bar into every calculator,
 * record new swings from mKSW, run mKEES and draw darts, run mKCD and mKPO and draw arrows, then
 * compute the stop levels, risk texts, the six hash plots and the stop alerts from mDS. The swing
 * lists link these stages: they decide whether a dart is a first signal and when an opposite level
 * moves into the inverse plots. DTR, a 30-bar ATR, sets the distance of every mark from the bar.
 */
using System;
#region Using declarations
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion
namespace NinjaTrader.NinjaScript.Indicators.CynoRa
{
	/// <summary>
	/// Chart-overlay indicator. Besides the plots, it exposes per-bar numeric codes through the
	/// LongEntry, ShortEntry and four arrow series, so other scripts can read its signals without
	/// reading the drawings.
	/// </summary>
	public class CynoRa : Indicator
	{
		private bool ArrowSettings;
		private bool cynoRaUseEntryFilter;
		private int NumDots;
		private bool temp_ConsiderInsides;
		private double temp_minHistoValue;
		private bool p1;
		private bool p2;
		private bool p3;
		private bool enter;
		private bool alrt;
		private int delTag;
		private bool KeesUpClose;
		private bool KeesDownClose;
		private bool Lbuy;
		private bool v81_Lenter;
		private float KeesHPeak;
		private bool Sbuy;
		private bool v81_Senter;
		private float KeesLPeak;
		private float FXflag;
		private bool isInitSig;
		private bool tBSret;
		private bool BIG_L;
		private bool BIG_S;
		private int it;
		private bool r3rdClass;
		private bool alternateSignals;
		private bool newbar;
		private int KEESprevBarNum;
		private int prevPermCode;
		private bool init;
		private CaltaDex.KEES mKEES;
		private bool dartsOpt;
		private int LowKeySwingAddedOnBar;
		private int HighKeySwingAddedOnBar;
		private bool KEESConsiderInsides;
		private bool showAllDivs;
		private bool KCDConsiderInsides;
		private bool KCDpeakOut;
		private bool KCDposD;
		private bool KCDnegD;
		private float KCDVal;
		private int KCDindex;
		private float prevKCDVal;
		private float dStart;
		private float dEnd;
		private float dHStart;
		private float dHEnd;
		private bool hPeak;
		private bool deleteLastTL;
		private float KCDnewBar;
		private int KCDlineTag;
		private int KCDTriangleTag;
		private int prevDivTag;
		private int prevTextTag;
		private bool peakPivotInsides;
		private int bridgePeaks;
		private float peakOutHisto;
		private float peakOutPrice;
		private bool isBridging;
		private float pPeak;
		private float KCDnewbar;
		private float kcdP;
		private float kcdMP;
		private int KCDprevBarNum;
		private bool KCDinit;
		private CaltaDex.KCD mKCD;
		private bool KPOshowAllDivs;
		private bool KPOConsiderInsides;
		private float KPODLLid;
		private bool peakOut;
		private bool KPOposD;
		private bool KPOnegD;
		private float KPOVal;
		private int KPOVals_Index;
		private float prevKPOVal;
		private float KPOdStart;
		private float KPOdEnd;
		private bool KPOhPeak;
		private bool delLastTL;
		private float newBar;
		private float localVal;
		private float globalVal;
		private int KPOdelTag;
		private int KPOlineTag;
		private int KPOtextTag;
		private int KPOprevDivTag;
		private int KPOprevTextTag;
		private bool KPopeakPivotInsides;
		private int KPObridgePeaks;
		private float KPOpeakOutHisto;
		private float KPOpeakOutPrice;
		private bool KPOisBridging;
		private float KPOpPeak;
		private float KPOnewbar;
		private int KPOprevBarNum;
		private CaltaDex.KPO mKPO;
		private bool DEBUG;
		private CaltaDex.DevStops mDS;
		private Series<double> D1Values;
		private Series<double> D3Values;
		private Series<double> OD1Values;
		private Series<double> OD3Values;
		private Series<double> IOD1Values;
		private Series<double> IOD3Values;
		private double OppPrevDevPrice;
		private double OppPrevDevValue;
		private double tempOppPrevDevPrice;
		private bool textOn;
		private bool lineOn;
		private bool SwingHPeak;
		private float SwingStartBar;
		private float endBar;
		private float start2Bar;
		private float startP;
		private float start2P;
		private bool delLast;
		private bool del2ndLast;
		private int Idate;
		private int SwingDelTag;
		private bool drawNew;
		private bool needReCall;
		private int SwingLineTag;
		private CaltaDex.KSW mKSW;
		private bool CalculateInRealTime;
		private bool IntraDayChart;
		private double TempPrevOppositePrice;
		private int DSlastBar;
		private Series<double> longEntry;
		private Series<double> shortEntry;
		private Series<double> bearDivArrows;
		private Series<double> bearPeakArrows;
		private Series<double> bullDivArrows;
		private Series<double> bullPeakArrows;
		
		/// <summary>
		/// These are multiples of DTR used to move marks away from the bar. For example, with DTR
		/// 2.0 a dart sits 0.8 below the low and a KCD peak arrow sits 2.6 below it.
		/// </summary>
		private double RiskDistance = .1;
		private double DartsDistance = .4;
		private double KPODivDistance = .3;
		private double KCDDivDistance = .6;
		private double KPOPeakOutDistance = .9;
		private double KCDPeakDistance = 1.3;
		/// <summary>
		/// Starts at 0, is set to 1.75 in SetDefaults, then set to 1.75 or 2.25 at DataLoaded
		/// according to bar type, and to 2.25 on every bar when the bars type is Xrange.
		/// </summary>
		private double GapDistanceMultiplier = 0;
		private int cynoRaMomentumSensitivity = 3;
		[NinjaScriptProperty]
		[Description("Momentum Sensitivity Setting")]
		[Category("Parameters")]
		public int MomentumSensitivity
		{
			get { return cynoRaMomentumSensitivity;}
			// The setter clamps to 0..4, so 7 is stored as 4 and -1 as 0; the DataLoaded switch
			// has a case for each of these values.
			set { if(value > 4) { cynoRaMomentumSensitivity = 4;} else if(value < 0) { cynoRaMomentumSensitivity = 0;} else { cynoRaMomentumSensitivity = value;}}
		}
		
		private int cynoRaEntrySetting = 2;
		[NinjaScriptProperty]
		[Description("Entry Setting")]
		[Category("Parameters")]
		public int CynoRaEntrySetting
		{
			get { return cynoRaEntrySetting;}
			// Clamped to 0..3; 0 turns the darts off (dartsOpt false) and leaves the swing-count
			// fields at their defaults.
			set { if(value > 3) { cynoRaEntrySetting = 3;} else if(value < 0) { cynoRaEntrySetting = 0;} else { cynoRaEntrySetting = value;}}
		}
		
		private int cynoRaEntryFilterSetting = 1;
		[NinjaScriptProperty]
		[Description("Entry Filter")]
		[Category("Parameters")]
		public int CynoRaEntryFilterSetting
		{
			get { return cynoRaEntryFilterSetting;}
			// Clamped to 0..2; the value picks length and multiplier for mKEES and whether the
			// entry filter applies.
			set { if(value > 2) { cynoRaEntryFilterSetting = 2;} else if(value < 0) { cynoRaEntryFilterSetting = 0;} else { cynoRaEntryFilterSetting = value;}}
		}
		
		private int cynoRaStopSetting = 3;
		private int cynoRaStopFlip = 1;
		[NinjaScriptProperty]
		[Description("Stop Setting")]
		[Category("Parameters")]
		public int CynoRaStopSetting
		{
			get { return cynoRaStopSetting;}
			// Clamped to 1..4. There is no 0, so both stop-setting switches always match a case
			// and always assign fMALength.
			set { if(value > 4) { cynoRaStopSetting = 4;} else if(value < 1) { cynoRaStopSetting = 1;} else { cynoRaStopSetting = value;}}
		}
		
		[NinjaScriptProperty]
		[Description("Stop Flip")]
		[Category("Parameters")]
		public int CynoRaStopFlip
		{
			get { return cynoRaStopFlip;}
			// Clamped to 1..2. It chooses sMALength for mDS; the fMALength it sets is later
			// replaced by the stop-setting switch.
			set { if(value > 2) { cynoRaStopFlip = 2;} else if(value < 1) { cynoRaStopFlip = 1;} else { cynoRaStopFlip = value;}}
		}
		
		private bool holdOvernightPositions = true;
		[NinjaScriptProperty]
		[Description("Hold Overnight Positions")]
		[Category("Parameters")]
		public bool HoldOvernightPositions
		{
			// When false, each bar's KaosRatioTR is capped at the previous bar's xAvgAvgDTR times
			// GapDistanceMultiplier before the Kaos averages are computed.
			get { return holdOvernightPositions;}
			set { holdOvernightPositions = value;}
		}
		
		
		
		private bool temp_useOutsideRule = true;
		private int MaxBridgePeaks = 2;
		private bool UseBridgeRules = true;
		private bool dots = true;
		private int length = 9;
		private int multiplier = 3;
		private string plotText = "";
		private string alrt_msgL = "";
		private string alrt_msgS = "";
		private int PivotSize = 1;
		private int FXRule = 1;
		private int PullBackPeaks = 5;
		private bool useInsides = true;
		private bool reversal1stEntry = true;
		private bool OutsideReversalOn = true;
		private bool OutsideSameOn = true;
		private string uid = " ";
		private int startSwing1 = 1;
		private int numSwings1 = 1;
		private int totSwings1 = 4;
		private int startKeySwing1 = 1;
		private int numKeySwings1 = 1;
		private int totKeySwings1 = 2;
		private double KCDslopeFilter = .02;
		private double KCDlineOfSight = 1;
		private int KCDtolerance = 2;
		private int KCDnumBars = 55;
		private double KCDpeakStDev = 2.25;
		private double KCDPeakFixed = 90;
		private int KCDshortCycle = 8;
		private int KCDlongCycle = 89;
		private int KCDbridgeFilter = 2;
		private double MinMomValue = 25;
		/// <summary>
		/// One slot is appended per OnBarUpdate call, so runKCD can write KCDVals[CurrentBar] and
		/// read past bars by subtracting a bars-ago offset.
		/// </summary>
		private List<float> KCDVals = new List<float>();
		private int divThisBar = -1;
		private int textThisBar = -1;
		private int pivotSize = 1;
		private int bridgePivot = 2;
		private int KCDsensitivity = 50;
		private List<int> divStartBars = new List<int>();
		private string KCDuid = " ";
		private double KPOslopeFilter = .03;
		private int KPOtolerance = 2;
		private int KPOnumBars = 55;
		private double KPOpeakStDev = 2.50;
		private double KPOfixedPOline = 200;
		private int KPOshortCycle = 8;
		private int KPOlongCycle = 89;
		private float KPOlineOfSight = 1;
		private int KPObridgeFilter = 2;
		/// <summary>
		/// KPOVals and KPOhistPeaks grow in step with one entry per call; runKPO writes both at
		/// index CurrentBar.
		/// </summary>
		private List<float> KPOVals = new List<float>();
		private List<bool> KPOhistPeaks = new List<bool>();
		private List<int> KPOdivStartBars = new List<int>();
		private int KPOdivThisBar = -1;
		private int KPOtextThisBar = -1;
		private int KPOpivotSize = 1;
		private int KPObridgePivot = 2;
		private int KPOsensitivity = 50;
		private int percent = 90;
		private float warn;
		private string KPOuid = " ";
		private double dev1Val = 1.0;
		private double dev2Val = 2.2;
		private double dev3Val = 3.6;
		private float d1, d2, d3;
		private int barsBack = 30;
		private int fMALength = 10;
		private int sMALength = 21;
		private float DLLid = 0;
		private double revVal = 1.2;
		private List<double> ATRvals = new List<double>();
		private int minSize = 1;
		private bool considerInsides = true;
		private System.Windows.Media.Brush SwingColor = Brushes.Black;
		/// <summary>
		/// HighSwings and LowSwings take turning points from the mKSW results, one entry per
		/// absolute bar. The key-swing lists copy the newest swing whenever a dart fires, and the
		/// first-signal tests compare against them.
		/// </summary>
		private List<CaltaDex.BrivovikFDTswing> HighSwings = new List<CaltaDex.BrivovikFDTswing>();
		private List<CaltaDex.BrivovikFDTswing> LowSwings = new List<CaltaDex.BrivovikFDTswing>();
		private List<CaltaDex.BrivovikFDTswing> HighKeySwings = new List<CaltaDex.BrivovikFDTswing>();
		private List<CaltaDex.BrivovikFDTswing> LowKeySwings = new List<CaltaDex.BrivovikFDTswing>();
		/// <summary>
		/// OnBarUpdate sets this to 0 before any use, so every barsAgo offset and tag suffix built
		/// from it refers to the current bar.
		/// </summary>
		private int RealTimeOffset = 1;
		private int relativeRiskTextSize = 12;
		private System.Windows.Media.Brush relativeRiskTextColor = Brushes.MediumSeaGreen;
		private int relativeRiskTextOffset = 3;
		private int riskIndicatorTextSize = 12;
		private System.Windows.Media.Brush riskIndicatorTextColor = Brushes.MediumPurple;
		private int riskIndicatorTextOffset = 3;
		private System.Windows.Media.Brush divergenceArrowsColor = Brushes.Gray;
		private System.Windows.Media.Brush bearArrowsColor = Brushes.MediumVioletRed;
		private System.Windows.Media.Brush bullArrowsColor = Brushes.MediumSpringGreen;
		
		
		private System.Windows.Media.Brush longDartsColor = new SolidColorBrush(Color.FromRgb(0x00,0xfE,0x00));
		/// <summary>
		/// Brush properties are excluded from XML. Each one is paired with a hidden string property
		/// that Serialize converts, so the colour is saved and restored with the workspace.
		/// </summary>
		[XmlIgnore]
		[Description("Filtered Long Darts Color")]
		[Category("Darts Color Settings")]
		public System.Windows.Media.Brush LongDartsColor
		{
			get { return longDartsColor; }
			set { longDartsColor = value; }
		}
		
		[Browsable(false)]
		public string LongDartsColorSerialize
		{
			get { return Serialize.BrushToString(longDartsColor); }
			set { longDartsColor = Serialize.StringToBrush(value); }
		}
		
		private System.Windows.Media.Brush shortDartsColor = new SolidColorBrush(Color.FromRgb(0xa6,0x29,0xeb));
		[XmlIgnore]
		[Description("Filtered Short Darts Color")]
		[Category("Darts Color Settings")]
		
		public System.Windows.Media.Brush ShortDartsColor
		{
			get { return shortDartsColor; }
			set { shortDartsColor = value; }
		}
		
		[Browsable(false)]
		public string ShortDartsColorSerialize
		{
			get { return Serialize.BrushToString(shortDartsColor); }
			set { shortDartsColor = Serialize.StringToBrush(value); }
		}
		
		private System.Windows.Media.Brush firstLongDartsColor = new SolidColorBrush(Color.FromRgb(0xff,0xc8,0x0f));
		[XmlIgnore]
		[Description("First Long Darts Option")]
		[Category("Darts Color Settings")]
		public System.Windows.Media.Brush FirstLongDartsColor
		{
			get { return firstLongDartsColor; }
			set { firstLongDartsColor = value; }
		}
		
		[Browsable(false)]
		public string FirstLongDartsColorSerialize
		{
			get { return Serialize.BrushToString(firstLongDartsColor); }
			set { firstLongDartsColor = Serialize.StringToBrush(value); }
		}
		
		private System.Windows.Media.Brush firstShortDartsColor = new SolidColorBrush(Color.FromRgb(0xff,0xc8,0x0f));
		[XmlIgnore]
		[Description("First Short Darts Option")]
		[Category("Darts Color Settings")]
		public System.Windows.Media.Brush FirstShortDartsColor
		{
			get { return firstShortDartsColor; }
			set { firstShortDartsColor = value; }
		}
		
		[Browsable(false)]
		public string FirstShortDartsColorSerialize
		{
			get { return Serialize.BrushToString(firstShortDartsColor); }
			set { firstShortDartsColor = Serialize.StringToBrush(value); }
		}
		
		private System.Windows.Media.Brush filteredLongDartColor = Brushes.Aquamarine;
		[XmlIgnore]
		[Description("Non-Filtered Long Entry Color")]
		[Category("Darts Color Settings")]
		public System.Windows.Media.Brush FilteredLongDartColor
		{
			get { return filteredLongDartColor; }
			set { filteredLongDartColor = value; }
		}
		
		[Browsable(false)]
		public string FilteredLongDartColorSerialize
		{
			get { return Serialize.BrushToString(filteredLongDartColor); }
			set { filteredLongDartColor = Serialize.StringToBrush(value); }
		}
		
		private System.Windows.Media.Brush filteredShortDartColor = Brushes.Fuchsia;
		[XmlIgnore]
		[Description("Non-Filtered Short Entry Color")]
		[Category("Darts Color Settings")]
		public System.Windows.Media.Brush FilteredShortDartColor
		{
			get { return filteredShortDartColor; }
			set { filteredShortDartColor = value; }
		}
		
		[Browsable(false)]
		public string FilteredShortDartColorSerialize
		{
			get { return Serialize.BrushToString(filteredShortDartColor); }
			set { filteredShortDartColor = Serialize.StringToBrush(value); }
		}
		
		/// <summary>
		/// When On, two RevVal texts show mDS.getRevVal for the dev1 and dev3 levels near the right
		/// edge of the chart.
		/// </summary>
		private CaltaDex.BrivovikPrivateLabelRiskInd riskIndicator = CaltaDex.BrivovikPrivateLabelRiskInd.On;
		[Description("Display Risk Indicator")]
		[Category("Risk Indicator")]
		public CaltaDex.BrivovikPrivateLabelRiskInd RiskIndicator
		{
			get { return riskIndicator; }
			set { riskIndicator = value; }
		}
		
		[Description("Risk Indicator Text Size")]
		[Category("Risk Indicator")]
		public int RiskIndicatorTextSize
		{
			get { return riskIndicatorTextSize; }
			set { riskIndicatorTextSize = value; }
		}
		
		[XmlIgnore]
		[Description("Risk Indicator Text Color")]
		[Category("Risk Indicator")]
		public System.Windows.Media.Brush RiskIndicatorTextColor
		{
			get { return riskIndicatorTextColor; }
			set { riskIndicatorTextColor = value; }
		}
		
		[Browsable(false)]
		public string RiskIndicatorTextColorSerialize
		{
			get { return Serialize.BrushToString(riskIndicatorTextColor); }
			set { riskIndicatorTextColor = Serialize.StringToBrush(value); }
		}
		
		[Description("Risk Indicator Text Offset")]
		[Category("Risk Indicator")]
		public int RiskIndicatorTextOffset
		{
			get { return riskIndicatorTextOffset; }
			set { riskIndicatorTextOffset = value; }
		}
		
		/// <summary>
		/// When On, the smoothed KaosRatio value is drawn midway between the two RevVal texts.
		/// </summary>
		private CaltaDex.BrivovikPrivateLabelRelRiskInd relativeRisk = CaltaDex.BrivovikPrivateLabelRelRiskInd.On;
		[Description("Display Kaos Ratio")]
		[Category("Kaos Ratio")]
		public CaltaDex.BrivovikPrivateLabelRelRiskInd RelativeRisk
		{
			get { return relativeRisk; }
			set { relativeRisk = value; }
		}
		
		[Description("Kaos Ratio Text Size")]
		[Category("Kaos Ratio")]
		public int RelativeRiskFontSize
		{
			get { return relativeRiskTextSize; }
			set { relativeRiskTextSize = value; }
		}
		
		[XmlIgnore]
		[Description("Kaos Ratio Text Color")]
		[Category("Kaos Ratio")]
		public System.Windows.Media.Brush RelativeRiskTextColor
		{
			get { return relativeRiskTextColor; }
			set { relativeRiskTextColor = value; }
		}
		
		[Browsable(false)]
		public string RelativeRiskTextColorSerialize
		{
			get { return Serialize.BrushToString(relativeRiskTextColor); }
			set { relativeRiskTextColor = Serialize.StringToBrush(value); }
		}
		
		[Description("Kaos Ratio Text Offset")]
		[Category("Kaos Ratio")]
		public int RelativeRiskTextOffset
		{
			get { return relativeRiskTextOffset; }
			set { relativeRiskTextOffset = value; }
		}
		
		/// <summary>
		/// Off gives NumDots 0, which skips the whole hash-plot and stop-alert block in
		/// OnBarUpdate. Last_Ten keeps a trailing window of 10 values, and All keeps every value.
		/// </summary>
		private CaltaDex.BrivovikPrivateLabelDotsOption dotsOption = CaltaDex.BrivovikPrivateLabelDotsOption.Off;
		[Description("Number of Stops to Display")]
		[Category("Parameters")]
		public CaltaDex.BrivovikPrivateLabelDotsOption Dots
		{
			get { return dotsOption; }
			set { dotsOption = value; }
		}
		
		[Description("Divergence Arrow Color")]
		[Category("Arrows Color Settings")]
		[XmlIgnore]
		public System.Windows.Media.Brush DivergenceArrowsColor
		{
			get	{ return divergenceArrowsColor; }
			set	{ divergenceArrowsColor = value;}
		}
		
		[Browsable(false)]
		public string DivergenceArrowsColorSerialize
		{
			get { return Serialize.BrushToString(divergenceArrowsColor); }
			set { divergenceArrowsColor = Serialize.StringToBrush(value); }
		}
		
		[Description("Bear Arrow Color")]
		[Category("Arrows Color Settings")]
		[XmlIgnore]
		public System.Windows.Media.Brush BearArrowsColor
		{
			get	{ return bearArrowsColor; }
			set	{ bearArrowsColor = value;}
		}
		
		[Browsable(false)]
		public string BearArrowsColorSerialize
		{
			get { return Serialize.BrushToString(bearArrowsColor); }
			set { bearArrowsColor = Serialize.StringToBrush(value); }
		}
		
		[Description("Bull Arrow Color")]
		[Category("Arrows Color Settings")]
		[XmlIgnore]
		public System.Windows.Media.Brush BullArrowsColor
		{
			get	{ return bullArrowsColor; }
			set	{ bullArrowsColor = value;}
		}
		
		[Browsable(false)]
		public string BullArrowsColorSerialize
		{
			get { return Serialize.BrushToString(bullArrowsColor); }
			set { bullArrowsColor = Serialize.StringToBrush(value); }
		}
		
		//The following variables are associated with Alerts
		private CaltaDex.BrivovikPrivateLabelAlertEnum alrts = CaltaDex.BrivovikPrivateLabelAlertEnum.Off;
		[Description("Brivovik Alert Options")]
		[Category("Alerts")]
		public CaltaDex.BrivovikPrivateLabelAlertEnum Brivovik_Alert
		{
			get { return alrts; }
			set { alrts = value; }
		}
		
		private string email_address = "";
		[Description("Brivovik Alert Email Address")]
		[Category("Alerts")]
		public string Brivovik_Alert_Email
		{
			get { return email_address; }
			set { email_address = value; }
		}
		
		private string aid = "CynoRa Alert";
		
		private string soundfile = "Alert1.wav";
		
		/// <summary>
		/// Passed to every platform Alert call made by throwAlert.
		/// </summary>
		private Priority priority = Priority.High;
		[Description("Brivovik Alert Priority Level")]
		[Category("Alerts")]
		public Priority Brivovik_Alert_priority
		{
			get { return priority; }
			set { priority = value; }
		}
		
		//returns the past 10 true ranges from the current bar
		private double[] computeTrueRangeOver10Bars()
		{
			// True range for bars 0..9 back is max(high, prior close) minus min(low, prior close).
			// For example, high 105, low 100 and prior close 98 give 105 - 98 = 7. It reaches back
			// to Close[10], so with fewer than 11 bars it returns ten zeros.
			double[] trueRanges = new double[10];
			if(Close.Count < 11) return trueRanges;
			for(int i = 0; i < 10; i++)
			{
				trueRanges[i] = Math.Max(High[0+i], Close[1+i]) - Math.Min(Low[0+i], Close[1+i]);
			}
			return trueRanges;
		}
		
		/// <summary>
		/// Sums the values and divides by their count; an empty array gives 0.0/0, which is NaN for
		/// doubles.
		/// </summary>
		private double computeAverage(double[] values)
		{
			int NumElements = 0;
			double avg = 0;
			foreach(double e in values)
			{
				avg += e;
				NumElements++;
			}
			avg = avg/NumElements;
			return avg;
		}
		
		private double computeMedianOnCurrentBar()
		{
			// Midpoint of the current bar's range, for example (105 + 100) / 2 = 102.5.
			return (High[0]+Low[0])/2;
		}
		
		private double computeMedian(int barsago)
		{
			// Same midpoint, taken barsago bars back.
			return (High[barsago] + Low[barsago])/2;
		}
		
		private void StoreHighSwing(int barNum)
		{
			// barNum is a barsAgo offset and is converted to the absolute index CurrentBar +
			// RealTimeOffset - barNum; for example, bar 200 with barNum 5 stores index 195. Only
			// the last stored entry is checked, so repeated reports of the same turning point in a
			// row add one entry.
			if(HighSwings.Count > 0)
			{
				if(HighSwings[HighSwings.Count-1].barnumber != (CurrentBar+RealTimeOffset)-barNum)
				{
					HighSwings.Add(new CaltaDex.BrivovikFDTswing(High[barNum], (CurrentBar+RealTimeOffset)-barNum));
				}
			}
			else
			{
				HighSwings.Add(new CaltaDex.BrivovikFDTswing(High[barNum], (CurrentBar+RealTimeOffset)-barNum));
			}
		}
		
		private void StoreLowSwing(int barNum)
		{
			// Mirror of StoreHighSwing, storing the low of the bar barNum bars ago under its
			// absolute bar index.
			if(LowSwings.Count > 0)
			{
				if(LowSwings[LowSwings.Count-1].barnumber != (CurrentBar+RealTimeOffset)-barNum)
				{
					LowSwings.Add(new CaltaDex.BrivovikFDTswing(Low[barNum], (CurrentBar+RealTimeOffset)-barNum));
				}
			}
			else
			{
				LowSwings.Add(new CaltaDex.BrivovikFDTswing(Low[barNum], (CurrentBar+RealTimeOffset)-barNum));
			}
		}
		
		private double FindMaxSwing(List<CaltaDex.BrivovikFDTswing> swings, int NumSwingsBack, int startBarNumber)
		{
			int offset = 2; //[0] current bar, [1] last bar
			// The newest entry (Count-1) is excluded and the scan starts at Count-2, so callers
			// must ensure at least two swings exist, as the HighSwings.Count > 1 check does. For
			// example, with Count 6 and NumSwingsBack 4 it checks indices 4, 3, 2 and 1; with
			// Count 3 it falls to the else branch and checks indices 1 and 0.
			double tempMax = swings[swings.Count-offset].price;
			if(swings.Count > NumSwingsBack)
			{
				for(int i = swings.Count-offset; i > swings.Count - (offset+NumSwingsBack); i--)
				{
					if(swings[i].price > tempMax)
					{
						tempMax = swings[i].price;
					}
				}
			}
			else
			{
				for(int i = swings.Count-offset; i >= 0; i--)
				{
					if(swings[i].price > tempMax)
					{
						tempMax = swings[i].price;
					}
				}
			}
			return tempMax;
		}
		
		private double FindMinSwing(List<CaltaDex.BrivovikFDTswing> swings, int NumSwingsBack, int startBarNumber)
		{
			int offset = 2; //[0] current bar, [1] last bar
			// Same window as FindMaxSwing, returning the lowest price among up to NumSwingsBack
			// entries before the newest one.
			double tempMin = (swings[swings.Count-offset].price);
			if(swings.Count > NumSwingsBack)
			{
				for(int i = swings.Count-offset; i > swings.Count - (offset + (NumSwingsBack)); i--)
				{
					if(swings[i].price < tempMin)
					{
						tempMin = swings[i].price;
					}
				}
			}
			else
			{
				for(int i = swings.Count-offset; i >= 0; i--)
				{
					if(swings[i].price < tempMin)
					{
						tempMin = swings[i].price;
					}
				}
			}
			return tempMin;
		}
		
		private void runKPO(int barNum)
		{
			// Only called after mKPO.kpo returned true. OnBarUpdate appended the slots just
			// before, so index CurrentBar is the slot for this call.
			KPOVals[CurrentBar] = mKPO.kxpoval;
			KPOhistPeaks[CurrentBar] = mKPO.HPeak;
			// PeakOutHisto is used as a bars-ago offset, and -1 means no peak. The sign of the
			// stored value at that bar picks the arrow: negative gives a low-peak up arrow,
			// positive gives a high-peak down arrow, and exactly 0 draws nothing.
			if(mKPO.Newbar && mKPO.PeakOutHisto != -1)
			{	
				if(ArrowSettings)
				{
					if(KPOVals[CurrentBar - mKPO.PeakOutHisto] < 0)
					{
						KPOtextTag++;
						// The arrow helpers return 2 for a coloured arrow, 1 for a grey one and 0
						// for none. Only 1 and 2 are written, so 0 leaves the value that
						// OnBarUpdate reset at the start of the call.
						switch(UpArrow("KPO Low Peak" + (CurrentBar - RealTimeOffset).ToString(), Low[RealTimeOffset] - (DTR * KPOPeakOutDistance), divergenceArrowsColor))
						{
							case 2: bullPeakArrows[0] = 2; break;
							case 1: bullPeakArrows[0] = 1; break;
						}
					}
					else if(KPOVals[CurrentBar - mKPO.PeakOutHisto] > 0)
					{
						KPOtextTag++;
						switch(DownArrow("KPO High Peak" + (CurrentBar - RealTimeOffset).ToString(), High[RealTimeOffset] + (DTR * KPOPeakOutDistance), divergenceArrowsColor))
						{
							case 2: bearPeakArrows[0] = 2; break;
							case 1: bearPeakArrows[0] = 1; break;
						}
					}
				}
			}
			if(mKPO.Newbar)
			{
				if(mKPO.KPOPosD || mKPO.KPONegD)
				{
					if (ArrowSettings)
					{
						// KPONegD is tested first, so if both flags are set only the bull arrow is
						// drawn. While the calculator reports bridging, the arrow is skipped but
						// the tag counter still advances and DivergeStart is still recorded.
						if (mKPO.KPONegD)  //Negative Divergence
						{	
							KPOlineTag++;
							if(!mKPO.IsBridging)
							{
								switch(UpArrow("KPO Bull Div" + (CurrentBar - RealTimeOffset).ToString(), Low[RealTimeOffset] - (DTR * KPODivDistance), bullArrowsColor))
								{
									case 2: bullDivArrows[0] = 2; break;
									case 1: bullDivArrows[0] = 1; break;
								}
							}
						} 
						else if (mKPO.KPOPosD) //Positive Divergence
						{
							KPOlineTag++;
							if(!mKPO.IsBridging) 
							{
								switch(DownArrow("KPO Bear Div" + (CurrentBar - RealTimeOffset).ToString(), High[RealTimeOffset] + (DTR * KPODivDistance), bearArrowsColor))
								{
									case 2: bearDivArrows[0] = 2; break;
									case 1: bearDivArrows[0] = 1; break;
								}
							}
						}
						
						// This list is shared with runKCD, so it holds divergence start bars from
						// both calculators in call order.
						divStartBars.Add(mKPO.DivergeStart);
					}
				}
			}
		}
		
		private void runKCD(int barNum)
		{
			// Only runs after mKCD.kcd returned true; writes the value into the slot appended
			// earlier in this call.
			KCDVals[CurrentBar] = mKCD.kxkcdval;
			if(mKCD.Newbar)
			{
				// KcdP >= 0 gates the peak arrow, while KcdMP is the bars-ago offset whose stored
				// sign chooses the direction: below zero gives an up arrow and above zero a down
				// arrow.
				if(mKCD.KcdP >= 0 && ArrowSettings)
				{
					if(KCDVals[CurrentBar - mKCD.KcdMP] < 0)
					{
						KCDTriangleTag++;
						switch(UpArrow("KCD Low Peak" + (CurrentBar - RealTimeOffset).ToString(), Low[RealTimeOffset] - (DTR * KCDPeakDistance), divergenceArrowsColor))
						{
							case 2: bullPeakArrows[0] = 2; break;
							case 1: bullPeakArrows[0] = 1; break;
						}
					}
					else if(KCDVals[CurrentBar - mKCD.KcdMP] > 0)
					{
						KCDTriangleTag++;
						switch(DownArrow("KCD High Peak" + (CurrentBar - RealTimeOffset).ToString(), High[RealTimeOffset] + (DTR * KCDPeakDistance), divergenceArrowsColor))
						{
							case 2: bearPeakArrows[0] = 2; break;
							case 1: bearPeakArrows[0] = 1; break;
						}
					}
				}
			}
			if(mKCD.Newbar)
			{
				if(mKCD.PosD || mKCD.NegD)
				{
					if (ArrowSettings)
					{
						// The line tag advances once per divergence, even when bridging suppresses
						// the arrow, and divThisBar records that tag.
						KCDlineTag++;
						divThisBar = KCDlineTag;
						// PosD is tested before NegD here, the reverse of the order in runKPO, so
						// a bar with both flags gets the bear arrow.
						if (mKCD.PosD)
						{	
							if(!mKCD.IsBridging)
							{
								switch(DownArrow("KCD Bear Div" + (CurrentBar - RealTimeOffset).ToString(), High[RealTimeOffset] + (DTR * KCDDivDistance), bearArrowsColor))
								{
									case 2: bearDivArrows[0] = 2; break;
									case 1: bearDivArrows[0] = 1; break;
								}
							}
						}
						else if(mKCD.NegD && !mKCD.IsBridging)
						{
							switch(UpArrow("KCD Bull Div" + (CurrentBar - RealTimeOffset).ToString(), Low[RealTimeOffset] - (DTR * KCDDivDistance), bullArrowsColor))
							{
								case 2: bullDivArrows[0] = 2; break;
								case 1: bullDivArrows[0] = 1; break;
							}
						}
						
						divStartBars.Add(mKCD.DivergeStart);
					}
				}
			}
		}
		
		private int UpArrow(string tag, double y, System.Windows.Media.Brush ArrowColor)
		{
			// Redrawing with the same tag replaces the earlier object, so each bar holds at most
			// one arrow per tag name.
			if(IsValidUpArrowSignal())
			{
				// A bearish bar (open above close) gets a grey arrow and returns 1. A bullish bar
				// or one with equal open and close gets the requested colour and returns 2.
				if(Open[RealTimeOffset] > Close[RealTimeOffset])
				{
					Draw.ArrowUp(this, tag, false, RealTimeOffset, y, Brushes.LightGray);
					return 1;
				}
				else
				{
					Draw.ArrowUp(this, tag, false, RealTimeOffset, y, ArrowColor);
					return 2;
				}
			}
			return 0;
		}
		
		private int DownArrow(string tag, double y, System.Windows.Media.Brush ArrowColor)
		{
			if(IsValidDownArrowSignal())
			{
				// For down arrows the test is reversed: a bullish bar (open below close) gets grey
				// and returns 1; any other bar gets the colour and returns 2.
				if(Open[RealTimeOffset] < Close[RealTimeOffset])
				{
					Draw.ArrowDown(this, tag, false, RealTimeOffset, y, Brushes.LightGray);
					return 1;
				}
				else
				{
					Draw.ArrowDown(this, tag, false, RealTimeOffset, y, ArrowColor);
					return 2;
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Shared gate for both arrow helpers; it returns true, so every arrow request is drawn.
		/// </summary>
		private bool IsValidUpArrowSignal()
		{
			return true;
		}

		private bool IsValidDownArrowSignal()
		{
			return true;
		}
		
		private void runKEES()
		{
			// A long dart needs the lSIG_81 signal, at least one of the three long permissions,
			// and darts switched on (entry setting not 0).
			if(mKEES.lSIG_81)
			{
				if(mKEES.lperm1 || mKEES.lperm2 || mKEES.lperm3)
				{
					if(dartsOpt)
					{
						// i indexes the newest low swing, so LowSwings needs at least one entry
						// when a long signal fires.
						int i = LowSwings.Count - 1;
						
						bool firstSignal = false;
						
						// The alert fires before the mark is chosen, so first, filtered and
						// diamond darts all alert the same way.
						throwAlert(alrts, "Brivovik Private Label Long Signal", aid, soundfile);
						
						if(LowKeySwings.Count > 0)
						{
							// The newest low swing becomes a key swing unless it matches the last
							// key swing in both price and bar number. The bar is recorded so
							// RemoveAllDrawObjects can take it back if this bar is recalculated.
							if(LowKeySwings[LowKeySwings.Count-1].price != LowSwings[i].price || LowKeySwings[LowKeySwings.Count-1].barnumber != LowSwings[i].barnumber)
							{
								LowKeySwings.Add(LowSwings[i]);
								LowKeySwingAddedOnBar = CurrentBar;
							}
						}
						else
						{
							LowKeySwings.Add(LowSwings[i]);
							LowKeySwingAddedOnBar = CurrentBar;
						}
						
						// A dart is a first signal if either the plain low swings or the key low
						// swings report a first signal.
						if(!IsFirstLongSignal(LowSwings, totSwings1, startSwing1, numSwings1) && !IsFirstLongSignal(LowKeySwings, totKeySwings1, startKeySwing1, numKeySwings1)){ firstSignal = false; } else { firstSignal = true; }
						
						// All three marks use the same tag, so only one dart exists per bar.
						// LongEntry is set to 1 for a first signal, 3 for a diamond (permStoLong
						// set or filter off), and 2 otherwise.
						if(firstSignal)
						{
							Draw.TriangleUp(this, "LongTriangle" + (CurrentBar - RealTimeOffset).ToString(), true, RealTimeOffset, Low[RealTimeOffset] - (DTR * DartsDistance), firstLongDartsColor);
							longEntry[0] = 1;
						}
						else if(mKEES.permStoLong || !cynoRaUseEntryFilter)
						{
							Draw.Diamond(this, "LongTriangle" + (CurrentBar - RealTimeOffset).ToString(), true, RealTimeOffset, Low[RealTimeOffset] - (DTR * DartsDistance), longDartsColor);
							longEntry[0] = 3;
						}
						else
						{
							Draw.TriangleUp(this, "LongTriangle" + (CurrentBar - RealTimeOffset).ToString(), true, RealTimeOffset, Low[RealTimeOffset] - (DTR * DartsDistance), filteredLongDartColor);
							longEntry[0] = 2;
						}
					}
				}
			}
			if(mKEES.sSIG_81)
			{
				if(mKEES.sperm1 || mKEES.sperm2 || mKEES.sperm3)
				{
					if(dartsOpt)
					{
						// Mirror of the long path, using high swings, the short permissions and
						// HighKeySwings. It also assumes HighSwings is not empty.
						int i = HighSwings.Count - 1;
						bool firstSignal = false;
						throwAlert(alrts, "Brivovik Private Label Short Signal", aid, soundfile);
						if(HighKeySwings.Count > 0)
						{
							if(HighKeySwings[HighKeySwings.Count-1].price != HighSwings[i].price || HighKeySwings[HighKeySwings.Count-1].barnumber != HighSwings[i].barnumber)
							{
								HighKeySwings.Add(HighSwings[i]);
								HighKeySwingAddedOnBar = CurrentBar;
							}
						}
						else
						{
							HighKeySwings.Add(HighSwings[i]);
							HighKeySwingAddedOnBar = CurrentBar;
						}

						if(!IsFirstShortSignal(HighSwings, totSwings1, startSwing1, numSwings1) && !IsFirstShortSignal(HighKeySwings, totKeySwings1, startKeySwing1, numKeySwings1)){ firstSignal = false; } else { firstSignal = true; }
						
						if(firstSignal)
						{
							// ShortEntry uses the same codes as LongEntry: 1 first, 3 diamond, 2
							// filtered triangle.
							Draw.TriangleDown(this, "ShortTriangle" + (CurrentBar - RealTimeOffset).ToString(), true, RealTimeOffset, High[RealTimeOffset] + (DTR * DartsDistance), firstShortDartsColor);
							shortEntry[0] = 1;
						}
						else if(mKEES.permStoShort || !cynoRaUseEntryFilter)
						{
							Draw.Diamond(this, "ShortTriangle" + (CurrentBar - RealTimeOffset).ToString(), true, RealTimeOffset, High[RealTimeOffset] + (DTR * DartsDistance), shortDartsColor);
							shortEntry[0] = 3;
						}
						else
						{
							Draw.TriangleDown(this, "ShortTriangle" + (CurrentBar - RealTimeOffset).ToString(), true, RealTimeOffset, High[RealTimeOffset] + (DTR * DartsDistance), filteredShortDartColor);
							shortEntry[0] = 2;
						}
					}
				}
			}
		}//End of runKEES
		
		private bool IsFirstLongSignal(List<CaltaDex.BrivovikFDTswing> swings, int NumSwingsBack, int StartingIndex, int MinNumSwings)
		{
			// TotalNumSwings is the index where the scan starts, which skips the newest
			// StartingIndex entries. With all three arguments 0 the result is false; with too few
			// swings to fill the window it is true.
			int TotalNumSwings = ((swings.Count-1) - StartingIndex);
			if(NumSwingsBack == 0 && StartingIndex == 0 && MinNumSwings == 0) 
			{
				return false;
			}
			if(TotalNumSwings < 0 || (TotalNumSwings - NumSwingsBack) < 0) { return true; }
			bool isFirstLongSignal = false;
			
			int numSwingsInPredeterminedRange = 0;
			
			// Counts earlier swings that lie below the newest low. For example, with Count 6,
			// StartingIndex 1, NumSwingsBack 4 and MinNumSwings 1, it checks indices 4..1; if the
			// newest is 100 and those are 102, 105, 99 and 103, one is lower, so the signal is not
			// first. If all were higher, the count would be 0 and the signal first.
			for(int i = TotalNumSwings; i > (TotalNumSwings - NumSwingsBack); i--)
			{
				if(swings[swings.Count-1].price > swings[i].price)
				{
					numSwingsInPredeterminedRange++;
				}
			}
			
			if(numSwingsInPredeterminedRange >= MinNumSwings)
			{
				isFirstLongSignal = false;
			}
			else { isFirstLongSignal = true; }
			
			return isFirstLongSignal;
		}

		private bool IsFirstShortSignal(List<CaltaDex.BrivovikFDTswing> swings, int NumSwingsBack, int StartingIndex, int MinNumSwings)
		{
			// Same window rules as IsFirstLongSignal. For example, with Count 4, StartingIndex 1
			// and NumSwingsBack 4, TotalNumSwings is 2 and 2 - 4 < 0, so the result is true.
			int TotalNumSwings = ((swings.Count-1) - StartingIndex);
			if(NumSwingsBack == 0 && StartingIndex == 0 && MinNumSwings == 0) 
			{ 
				return false; 
			}
			if(TotalNumSwings < 0 || (TotalNumSwings - NumSwingsBack) < 0) { return true; }
			bool isFirstShortSignal = false;

			int numSwingsInPredeterminedRange = 0;

			// Counts earlier swings above the newest high. The signal is first when fewer than
			// MinNumSwings are higher, for example when the newest high is at or above all four
			// earlier highs.
			for(int i = TotalNumSwings; i > (TotalNumSwings - NumSwingsBack); i--)
			{
				if(swings[swings.Count-1].price < swings[i].price) 
				{
					numSwingsInPredeterminedRange++;
				}
			}

			if(numSwingsInPredeterminedRange >= MinNumSwings)
			{
				isFirstShortSignal = false;
			}
			else 
			{ 
				isFirstShortSignal = true; 
			}

			return isFirstShortSignal;
		}
		
		/// <summary>
		/// Values[0..5] follow the AddPlot order in SetDefaults (Dash1, Dash2, OppDash1, OppDash2,
		/// InvOppDash1, InvOppDash2), so reordering AddPlot calls changes what each accessor
		/// returns.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> Hash1 { get { return Values[0]; } }
		
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> Hash2 { get { return Values[1]; } }
		
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> OppHash1 { get { return Values[2]; } }
		
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> OppHash2 { get { return Values[3]; } }

		
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> InvOppHash1 { get { return Values[4]; } }
		
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> InvOppHash2 { get { return Values[5]; } }
		 
		/// <summary>
		/// 30-bar ATR, set from the fourth bar on. Before that it stays 0, so marks sit right on
		/// the bar's high or low.
		/// </summary>
		double DTR = 0;
		/// <summary>
		/// Per-bar code: 0 no dart, 1 first signal, 2 filtered triangle, 3 diamond; ShortEntry uses
		/// the same codes.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> LongEntry
		{ get { return longEntry; } }
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> ShortEntry
		{ get { return shortEntry; } }
		/// <summary>
		/// The four arrow series hold 0 for no arrow, 1 for a grey arrow on a bar that closed
		/// against the arrow, and 2 for a coloured arrow.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> BearDivArrows
		{ get { return bearDivArrows; } }
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> BearPeakArrows
		{ get { return bearPeakArrows; } }
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> BullDivArrows
		{ get { return bullDivArrows; } }
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> BullPeakArrows
		{ get { return bullPeakArrows; } }
		 
		protected override void OnStateChange()
		{
			if(State == State.SetDefaults)
			{
				Description = @"CynoRa";
				Name = "CynoRa";
				// OnBarClose means one OnBarUpdate call per bar, which the per-call list appends
				// and resets rely on to keep index CurrentBar aligned with the bar.
				Calculate = Calculate.OnBarClose;
				IsOverlay = true;
				DisplayInDataBox = true;
				DrawOnPricePanel = true;
				DrawHorizontalGridLines = true;
				DrawVerticalGridLines = true;
				PaintPriceMarkers = true;
				ScaleJustification = NinjaTrader.Gui.Chart.ScaleJustification.Right;
				IsSuspendedWhileInactive = true;
				// The two InvOpp plots use a transparent stroke, so their values can be read and
				// alerted on without being seen.
				AddPlot(new Stroke(Brushes.BurlyWood), PlotStyle.Hash, "Dash1");
				AddPlot(new Stroke(Brushes.BurlyWood), PlotStyle.Hash, "Dash2");
				AddPlot(new Stroke(new SolidColorBrush(Color.FromRgb(0xD4,0xD6,0xBA))), PlotStyle.Hash, "OppDash1");
				AddPlot(new Stroke(new SolidColorBrush(Color.FromRgb(0xD4,0xD6,0xBA))), PlotStyle.Hash, "OppDash2");
				AddPlot(new Stroke(Brushes.Transparent), PlotStyle.Hash, "InvOppDash1");
				AddPlot(new Stroke(Brushes.Transparent), PlotStyle.Hash, "InvOppDash2");
				relativeRisk = CaltaDex.BrivovikPrivateLabelRelRiskInd.On;
				riskIndicator = CaltaDex.BrivovikPrivateLabelRiskInd.On;
				// Default for the gap cap; the stop-setting switches at DataLoaded replace it.
				GapDistanceMultiplier = 1.75;
				
			}
			else if(State == State.DataLoaded)
			{
				// WPF brushes are frozen so the chart rendering thread can use them; the user may
				// have assigned unfrozen brushes through the properties.
				relativeRiskTextColor.Freeze();
				riskIndicatorTextColor.Freeze();
				divergenceArrowsColor.Freeze();
				bearArrowsColor.Freeze();
				bullArrowsColor.Freeze();
				
				longDartsColor.Freeze();
				shortDartsColor.Freeze();
				firstLongDartsColor.Freeze();
				firstShortDartsColor.Freeze();
				filteredLongDartColor.Freeze();
				filteredShortDartColor.Freeze();
				SwingColor.Freeze();
				// The signal series are created here and not in SetDefaults because
				// Series<double>(this) needs the loaded bars.
				longEntry = new Series<double>(this);
				shortEntry = new Series<double>(this);
				bearDivArrows = new Series<double>(this);
				bearPeakArrows = new Series<double>(this);
				bullDivArrows = new Series<double>(this);
				bullPeakArrows = new Series<double>(this);
				
				DTR = 0;
				// Setting 0 only turns arrows off. The calculators are still built with the field
				// defaults and run on every bar, but runKCD and runKPO draw nothing because
				// ArrowSettings is false.
				switch(cynoRaMomentumSensitivity)
				{
					//if 0: no KCD or KPO drawn on chart
					case 0: { ArrowSettings = false; } break;
					case 1: //1: Low, 
					{ 
						ArrowSettings = true;
						KPOshortCycle = 8; KPOlongCycle = 65; KPOslopeFilter = .01; KPOpeakStDev = 2.25; KPOfixedPOline = 200; KPOConsiderInsides = true; MinMomValue = 0;
						temp_minHistoValue = 0; 

						// In case 1, MinMomValue is assigned 0 on the line above and then 15 here,
						// so mKCD is built with 15; mKPO uses temp_minHistoValue instead.
						KCDlongCycle = 65; KCDpeakStDev = 2.00; KCDPeakFixed = 90; MinMomValue = 15; KCDslopeFilter = .01; KCDConsiderInsides = true;
					} break;
					case 2: //2: Medium
					{ 
						ArrowSettings = true;
						KPOshortCycle = 8; KPOlongCycle = 89; KPOslopeFilter = .02; KPOpeakStDev = 2.50; KPOfixedPOline = 200; KPOConsiderInsides = false; 
						temp_minHistoValue = 1; 
						
						KCDlongCycle = 89; KCDpeakStDev = 2.25; KCDPeakFixed = 90; MinMomValue = 25; KCDslopeFilter = .02; KCDConsiderInsides = false;
					} break;
					case 3: //3: High
					{ 
						ArrowSettings = true;
						KPOshortCycle = 8; KPOlongCycle = 89; KPOslopeFilter = .03; KPOpeakStDev = 2.65; KPOfixedPOline = 235; KPOConsiderInsides = false; 
						temp_minHistoValue = 1; 
						KCDlongCycle = 89; KCDpeakStDev = 2.40; KCDPeakFixed = 90; MinMomValue = 25; KCDslopeFilter = .03; KCDConsiderInsides = false;
					} break;
					case 4: //4: Very High
					{ 
						ArrowSettings = true;
						KPOshortCycle = 13; KPOlongCycle = 89; KPOslopeFilter = .03; KPOpeakStDev = 2.65; KPOfixedPOline = 235; KPOConsiderInsides = false; 
						temp_minHistoValue = 2; 
						KCDlongCycle = 144; KCDpeakStDev = 2.65; KCDPeakFixed = 100; MinMomValue = 40; KCDslopeFilter = .03; KCDConsiderInsides = false;
					} break;
				}
				//cynoRaEntrySetting
				switch(cynoRaEntrySetting)
				{
					//if 0: no entry darts
					case 0: { dartsOpt = false; } break;
					// The three active entry settings differ in totSwings1 (2 or 4) and in whether
					// mKEES counts inside bars; the key-swing window stays at 2.
					case 1: //1: Sensitive
					{ dartsOpt = true; startSwing1 = 1; numSwings1 = 1; totSwings1 = 2; startKeySwing1 = 1; numKeySwings1 = 1; totKeySwings1 = 2; KEESConsiderInsides = true; } break;
					case 2: //2: Robust
					{ dartsOpt = true; startSwing1 = 1; numSwings1 = 1; totSwings1 = 4; startKeySwing1 = 1; numKeySwings1 = 1; totKeySwings1 = 2; KEESConsiderInsides = false; } break;
					case 3: //3: Robust-W/insides
					{ dartsOpt = true; startSwing1 = 1; numSwings1 = 1; totSwings1 = 4; startKeySwing1 = 1; numKeySwings1 = 1; totKeySwings1 = 2; KEESConsiderInsides = true; } break;
				}
				//cynoRaEntryFilterSetting
				switch(cynoRaEntryFilterSetting)
				{
					//if 0: no entry filter
					case 0: { cynoRaUseEntryFilter = false; length = 9; multiplier = 3; } break;
					case 1: //1: 9-3 fractal dimensions
					{ cynoRaUseEntryFilter = true; length = 9; multiplier = 3; } break;
					case 2: //2: 13-3 fractal dimensions
					{ cynoRaUseEntryFilter = true; length = 13; multiplier = 3; } break;
				}
				//cynoRaStopFlip
				switch(cynoRaStopFlip)
				{
					case 1: //low flip
					{ fMALength = 10; sMALength = 21; } break;
					case 2: //high flip
					{ fMALength = 21; sMALength = 55; } break;
				}


				KEESprevBarNum = 0;
				
				prevPermCode = 0;
				// Constructed after the switches so that length, multiplier and
				// KEESConsiderInsides already hold the chosen values.
				mKEES = new CaltaDex.KEES(
					PivotSize,
					length,
					multiplier,
					FXRule,
					r3rdClass,
					PullBackPeaks,
					KEESConsiderInsides,
					reversal1stEntry,
					5,
					1,
					alternateSignals,
					OutsideReversalOn,
					OutsideSameOn,
					temp_useOutsideRule);
				
				
				prevKCDVal = 0; KCDVal = 0;
				KCDprevBarNum = 0;
				// Built from the parameters set by the momentum switch; the line-of-sight factor
				// is multiplied by 100, so 1 is passed as 100.
				mKCD = new CaltaDex.KCD(
					pivotSize, //pivotSize
					KCDConsiderInsides, //use insides
					bridgePeaks, //minSize
					bridgePivot, //bridgePivot
					KCDshortCycle,
					KCDlongCycle,
					KCDtolerance,
					KCDnumBars,
					(float)KCDslopeFilter,
					KCDsensitivity,
					(float)KCDlineOfSight*100,
					(float)KCDpeakStDev,
					(float)KCDPeakFixed,
					KCDbridgeFilter,
					MinMomValue,
					temp_useOutsideRule,
					MaxBridgePeaks,
					UseBridgeRules
				);
				
				KPODLLid = 0;
				prevKPOVal = 0; KPOVal = 0;
				KPOVals_Index = 0; KPOprevBarNum = 0;
				// Same construction pattern as mKCD, with the KPO parameter set, percent, and
				// temp_minHistoValue as the minimum histogram value.
				mKPO = new CaltaDex.KPO(
				KPOpivotSize, //pivotSize
				KPOConsiderInsides, //use insides
				KPObridgePeaks, //minSize
				KPObridgePivot, //bridgePivot
				KPOshortCycle,
				KPOlongCycle,
				KPOtolerance,
				KPOnumBars,
				(float)KPOslopeFilter,
				KPOsensitivity,
				KPOlineOfSight*100,
				(float)KPOpeakStDev,
				percent,
				(float)KPOfixedPOline,
				KPObridgeFilter,
				temp_minHistoValue,
				temp_useOutsideRule,
				MaxBridgePeaks,
				UseBridgeRules
				);
				
				
				// Created here because Series<double> needs the loaded bars; D1Values and D3Values
				// keep copies of d1 and d3 next to the plots.
				D1Values = new Series<double>(this);
				D3Values = new Series<double>(this);
				OD1Values = new Series<double>(this);
				OD3Values = new Series<double>(this);
				IOD1Values = new Series<double>(this);
				IOD3Values = new Series<double>(this);
				
				OppPrevDevPrice = 0;
				OppPrevDevValue = 0;
				                                                               
				// revVal weights the standard deviation in KaosRatio: 2.5 on minute, tick and day
				// bars, 1.2 on any other type.
				if(BarsPeriod.BarsPeriodType == BarsPeriodType.Minute || BarsPeriod.BarsPeriodType == BarsPeriodType.Tick || BarsPeriod.BarsPeriodType == BarsPeriodType.Day)
				{
					revVal = 2.5;
				}
				else
				{
					revVal = 1.2;
				}
				                                                               
				// The stop table gives dev1Val and dev3Val, the gap multiplier and the fast
				// average length. For example, setting 3 on minute bars gives 4.4 and 9.0 with
				// multiplier 1.75.
				if(BarsPeriod.BarsPeriodType == BarsPeriodType.Minute || BarsPeriod.BarsPeriodType == BarsPeriodType.Day || BarsPeriod.BarsPeriodType == BarsPeriodType.Tick)
				{
					switch(cynoRaStopSetting)
					{
						case 1: { dev1Val = 2.4; dev3Val = 7.6; GapDistanceMultiplier = 1.75; fMALength = 5; } break;
						case 2: { dev1Val = 3.4; dev3Val = 8.4; GapDistanceMultiplier = 1.75; fMALength = 8; } break;
						case 3: { dev1Val = 4.4; dev3Val = 9.0; GapDistanceMultiplier = 1.75; fMALength = 13; } break;
						case 4: { dev1Val = 5.0; dev3Val = 10.0; GapDistanceMultiplier = 1.75; fMALength = 13; } break;
					}
				}
				else
				{
					switch(cynoRaStopSetting)
					{
						case 1: { dev1Val = 1.2; dev3Val = 3.8; GapDistanceMultiplier = 2.25; fMALength = 5; } break;
						case 2: { dev1Val = 2.0; dev3Val = 4.5; GapDistanceMultiplier = 2.25; fMALength = 8; } break;
						case 3: { dev1Val = 2.2; dev3Val = 5.0; GapDistanceMultiplier = 2.25; fMALength = 13; } break;
						case 4: { dev1Val = 2.5; dev3Val = 6.0; GapDistanceMultiplier = 2.25; fMALength = 13; } break;
					}
				}
				
				// Built last, after both the stop-flip and stop-setting switches have fixed
				// sMALength and fMALength.
				mDS = new CaltaDex.DevStops(barsBack, sMALength, fMALength, false);
				mKSW = new CaltaDex.KSW(minSize, temp_ConsiderInsides, temp_useOutsideRule);
				TempPrevOppositePrice = 0;
				DSlastBar = 0;

				VendorLicense("BrivovikAndCompany", "CynoRa", "product-vendor.example", "support@product-vendor.example", null);
			}
			
		}
		
		protected override void OnBarUpdate()
		{
			// With RTCalc true, each engine's run condition below is met on every call from
			// CurrentBar 2 onward, so the engines are no longer limited to one run per new bar.
			bool RTCalc = true;
			
			// Set to true on every call. This makes the swing block run on each call once
			// CurrentBar > 1, and makes RemoveAllDrawObjects act outside historical processing.
			CalculateInRealTime = true;
			
			RealTimeOffset = 0;
			
			// The signal codes are cleared first, so a bar without a signal reads 0 and a repeated
			// call for the same bar does not keep an old code.
			longEntry[0] = 0;
			shortEntry[0] = 0;
			
			bearDivArrows[0] = 0;
			bearPeakArrows[0] = 0;
			bullDivArrows[0] = 0;
			bullPeakArrows[0] = 0;
			
			switch(dotsOption)
			{
				case CaltaDex.BrivovikPrivateLabelDotsOption.Off: { NumDots = 0; } break;
				case CaltaDex.BrivovikPrivateLabelDotsOption.Last_Ten: { NumDots = 10; } break;
				// All uses the bar count so the window test further down never trims the hash
				// plots.
				case CaltaDex.BrivovikPrivateLabelDotsOption.All: { NumDots = Bars.Count; } break;
			}
			
			// In real time, this bar's tagged marks and any key swing added on this bar are
			// removed, so a second call for the same bar redraws from the new results.
			if(State != State.Historical)
			{
				RemoveAllDrawObjects();
			}
			
			if(CurrentBar >= 3)
			{
				DTR = ATR(30)[0];
			}
			
			// mKSW receives the 0-based CurrentBar while the others receive CurrentBar+1. dt is
			// the bar date formatted yyyyMMdd and parsed as an eight-digit integer.
			mKSW.loadData((float)Open[0], (float)High[0], (float)Low[0], (float)Close[0], CurrentBar);
			int dt = int.Parse(Time[0].ToString("yyyyMMdd"));
			mKEES.loadData((float)Open[0], (float)High[0], (float)Low[0], (float)Close[0], CurrentBar+1, dt);
			mKCD.loadData((float)Open[0], (float)High[0], (float)Low[0], (float)Close[0], CurrentBar+1, dt, Time[0]);
			mKPO.loadData((float)Open[0], (float)High[0], (float)Low[0], (float)Close[0], CurrentBar+1, dt, Time[0]);
			
			if(CalculateInRealTime || IsFirstTickOfBar)
			{
				// Swing processing starts at the third bar. The state fields below are reset on
				// every pass so no leftover from the previous bar reaches the drawing code.
				if(CurrentBar > 1)
				{
					if(!init)
					{
						init = true;
					}
					
					hPeak = false;
					SwingStartBar = 0;
					endBar = 0;
					start2Bar = 0;
					startP = 0;
					start2P = 0;
					delLast = false;
					del2ndLast = false;
					SwingDelTag = 0;
					drawNew = false;
					needReCall = false;
					
					//UpdateMajorBrivovikSwings
					bool brivovikSwingDidUpdate = mKSW.runBrivovikSwing(CurrentBar-RealTimeOffset);
					if(brivovikSwingDidUpdate)
					{
						//Set the time variables for last high swing and last low swing
						if(mKSW.peakCode == 1)
						{
							int sTime = (mKSW.StartBar + RealTimeOffset);
							int eTime = (mKSW.EndBar + RealTimeOffset);
							float swL = (float)this.Low[(mKSW.StartBar + RealTimeOffset)];
							float ewH = (float)this.High[(mKSW.EndBar + RealTimeOffset)];
							if(lineOn == true)
							{
								Draw.Line(this, "line"+SwingLineTag, sTime, swL, eTime, ewH, SwingColor);
							}
							if(textOn == true)
							{
								Draw.Text(this, "text"+SwingLineTag, High[eTime].ToString(), (mKSW.EndBar+1), High[eTime] + (DTR / 5), SwingColor);
							}
							// lineOn and textOn default to false, so unless they are changed the
							// only effect of each case is the Store call.
							StoreLowSwing(sTime);
						}
						else if(mKSW.peakCode == -1)
						{
							int sTime = (mKSW.StartBar + RealTimeOffset);
							int eTime = (mKSW.EndBar + RealTimeOffset);
							float swH = (float)this.High[(mKSW.StartBar + RealTimeOffset)];
						    float ewL = (float)this.Low[(mKSW.EndBar + RealTimeOffset)];
							if(lineOn == true)
							{
								Draw.Line(this, "line"+SwingLineTag, sTime, swH, eTime, ewL, SwingColor);
							}
							if(textOn == true)
							{
								Draw.Text(this, "text"+SwingLineTag, Low[eTime].ToString(), (mKSW.EndBar+1), Low[eTime] - (DTR / 5), SwingColor);
							}
							StoreHighSwing(sTime);
						}
						else if(mKSW.peakCode == -2)
						{
							int sTime = (mKSW.Start2Bar + RealTimeOffset);
							int eTime = (mKSW.StartBar + RealTimeOffset);
							float swChoice1 = (float)this.Low[(mKSW.Start2Bar + RealTimeOffset)];
							float swChoice2 = (float)this.High[(mKSW.StartBar + RealTimeOffset)];
							if(lineOn == true)
							{
								Draw.Line(this, "line"+SwingLineTag, sTime, swChoice1, eTime, swChoice2, SwingColor);
							}
							if(textOn == true)
							{
								Draw.Text(this, "text"+SwingLineTag, High[eTime].ToString(), (mKSW.StartBar+1), High[eTime] + (DTR / 5), SwingColor);
							}
							StoreLowSwing(sTime);
							sTime = (mKSW.StartBar + RealTimeOffset);
							eTime = (mKSW.EndBar + RealTimeOffset);
							swChoice1 = (float)this.High[(mKSW.StartBar + RealTimeOffset)];
							swChoice2 = (float)this.Low[(mKSW.EndBar + RealTimeOffset)];
							// The tag advances between legs so the second leg's line and text do
							// not replace the first.
							SwingLineTag++;
							if(lineOn == true)
							{
								Draw.Line(this, "line"+SwingLineTag, sTime, swChoice1, eTime, swChoice2, SwingColor);
							}
							if(textOn == true)
							{
								Draw.Text(this, "text"+SwingLineTag, Low[eTime].ToString(), (mKSW.EndBar+1), Low[eTime] - (DTR / 5), SwingColor);
							}
							StoreHighSwing(sTime);
						}
						else if(mKSW.peakCode == 2)
						{
							int sTime = (mKSW.Start2Bar + RealTimeOffset);
							int eTime = (mKSW.StartBar + RealTimeOffset);
							float swChoice1 = (float)this.High[(mKSW.Start2Bar + RealTimeOffset)];
							float swChoice2 = (float)this.Low[(mKSW.StartBar + RealTimeOffset)];
							if(lineOn == true)
							{
								Draw.Line(this, "line"+SwingLineTag, sTime, swChoice1, eTime, swChoice2, SwingColor);
							}
							if(textOn == true)
							{
								Draw.Text(this, "text"+SwingLineTag, Low[eTime].ToString(), eTime, Low[eTime] - (DTR / 5), SwingColor);
							}
							StoreHighSwing(sTime);
							sTime = (mKSW.StartBar + RealTimeOffset);
							eTime = (mKSW.EndBar + RealTimeOffset);
							swChoice1 = (float)this.Low[(mKSW.StartBar + RealTimeOffset)];
							swChoice2 = (float)this.High[(mKSW.EndBar + RealTimeOffset)];
							SwingLineTag++;
							if(lineOn == true)
							{
								Draw.Line(this, "line"+SwingLineTag, sTime, swChoice1, eTime, swChoice2, SwingColor);
							}
							if(textOn == true)
							{
								Draw.Text(this, "text"+SwingLineTag, High[eTime].ToString(), eTime, High[eTime] + (DTR / 5), SwingColor);
							}
							StoreLowSwing(sTime);
						}
						else if(mKSW.peakCode == 3)
						{
							int sTime = (mKSW.Start3Bar + RealTimeOffset);
							int eTime = (mKSW.Start2Bar + RealTimeOffset);
							float swChoice1 = (float)this.High[(mKSW.Start3Bar + RealTimeOffset)];
							float swChoice2 = (float)this.Low[(mKSW.Start2Bar + RealTimeOffset)];
							if(lineOn == true)
							{
								Draw.Line(this, "line"+SwingLineTag, sTime, swChoice1, eTime, swChoice2, SwingColor);
							}
							if(textOn == true)
							{
								Draw.Text(this, "text"+SwingLineTag, Low[eTime].ToString(), eTime, Low[eTime] - (DTR / 5), SwingColor);
							}
							StoreHighSwing(sTime);
							sTime = (mKSW.Start2Bar + RealTimeOffset);
							eTime = (mKSW.StartBar + RealTimeOffset);
							swChoice1 = (float)this.Low[(mKSW.Start2Bar + RealTimeOffset)];
							swChoice2 = (float)this.High[(mKSW.StartBar + RealTimeOffset)];
							SwingLineTag++;
							if(lineOn == true)
							{
								Draw.Line(this, "line"+SwingLineTag, sTime, swChoice1, eTime, swChoice2, SwingColor);
							}
							if(textOn == true)
							{
								Draw.Text(this, "text"+SwingLineTag, High[eTime].ToString(), eTime, High[eTime] + (DTR / 5), SwingColor);
							}
							StoreLowSwing(sTime);
							sTime = (mKSW.StartBar + RealTimeOffset);
							eTime = (mKSW.EndBar + RealTimeOffset);
							swChoice1 = (float)this.High[(mKSW.StartBar + RealTimeOffset)];
							swChoice2 = (float)this.Low[(mKSW.EndBar + RealTimeOffset)];
							SwingLineTag++;
							if(lineOn == true)
							{
								Draw.Line(this, "line"+SwingLineTag, sTime, swChoice1, eTime, swChoice2, SwingColor);
							}
							if(textOn == true)
							{
								Draw.Text(this, "text"+SwingLineTag, Low[eTime].ToString(), eTime, Low[eTime] - (DTR / 5), SwingColor);
							}
							StoreHighSwing(sTime);
						}
						else if(mKSW.peakCode == -3)
						{
							int sTime = (mKSW.Start3Bar + RealTimeOffset);
							int eTime = (mKSW.Start2Bar + RealTimeOffset);
							float swChoice1 = (float)this.Low[(mKSW.Start3Bar + RealTimeOffset)];
							float swChoice2 = (float)this.High[(mKSW.Start2Bar + RealTimeOffset)];
							if(lineOn == true)
							{
								Draw.Line(this, "line"+SwingLineTag, sTime, swChoice1, eTime, swChoice2, SwingColor);
							}
							if(textOn == true)
							{
								Draw.Text(this, "text"+SwingLineTag, High[eTime].ToString(), eTime, High[eTime] + (DTR / 5), SwingColor);
							}
							StoreLowSwing(sTime);
							sTime = (mKSW.Start2Bar + RealTimeOffset);
							eTime = (mKSW.StartBar + RealTimeOffset);
							swChoice1 = (float)this.High[(mKSW.Start2Bar + RealTimeOffset)];
							swChoice2 = (float)this.Low[(mKSW.StartBar + RealTimeOffset)];
							SwingLineTag++;
							if(lineOn == true)
							{
								Draw.Line(this, "line"+SwingLineTag, sTime, swChoice1, eTime, swChoice2, SwingColor);
							}
							if(textOn == true)
							{
								Draw.Text(this, "text"+SwingLineTag, Low[eTime].ToString(), eTime, Low[eTime] - (DTR / 5), SwingColor);
							}
							StoreHighSwing(sTime);
							sTime = (mKSW.StartBar + RealTimeOffset);
							eTime = (mKSW.EndBar + RealTimeOffset);
							swChoice1 = (float)this.Low[(mKSW.StartBar + RealTimeOffset)];
							swChoice2 = (float)this.High[(mKSW.EndBar + RealTimeOffset)];
							SwingLineTag++;
							if(lineOn == true)
							{
								Draw.Line(this, "line"+SwingLineTag, sTime, swChoice1, eTime, swChoice2, SwingColor);
							}
							if(textOn == true)
							{
								Draw.Text(this, "text"+SwingLineTag, High[eTime].ToString(), eTime, High[eTime] + (DTR / 5), SwingColor);
							}
							StoreLowSwing(sTime);
						}
					}
				}
			}
			
			
			// These signal-state fields are cleared on every call before mKEES runs.
			KeesUpClose = false;
			KeesDownClose = false;
			Lbuy = false;
			KeesHPeak = 0;
			v81_Lenter = false;
			v81_Senter = false;
			Sbuy = false;
			KeesLPeak = 0;
			FXflag = 0;
			isInitSig = false;
			tBSret = false;
			BIG_L = false;
			BIG_S = false;
			it = 0; //iterations: number of count lows since the last band count high
			newbar = false;
			
			int barnum = CurrentBar + 1;
			// On historical bars the first clause lets mKEES run on every new bar, including bars
			// 0 and 1; from CurrentBar 2 on the RTCalc clause is always true.
			if(((barnum > KEESprevBarNum) && (State == State.Historical || CalculateInRealTime == false)) || (RTCalc && barnum - 3 > -1))
			{
				// runKEES is called only when kees reports true; Newbar and prevPermCode are
				// updated either way.
				if(mKEES.kees(barnum - RealTimeOffset, 2, true))
				{
					runKEES();
				}
				mKEES.Newbar = true;
				// prevPermCode is written back into mKEES with priority lperm1, lperm2, sperm1,
				// sperm2. A bar with only lperm3 or sperm3 set, or none, gets 0.
				if(mKEES.lperm1)
				{
					mKEES.prevPermCode = 1;
				}
				else if(mKEES.lperm2)
				{
					mKEES.prevPermCode = 2;
				}
				else if(mKEES.sperm1)
				{
					mKEES.prevPermCode = -1;
				}
				else if(mKEES.sperm2)
				{
					mKEES.prevPermCode = -2;
				}
				else
				{
					mKEES.prevPermCode = 0;
				}
				

			}
			KEESprevBarNum = barnum;			
			//BEGIN OF KCD MAIN
			
			if(!KCDinit)
			{
				init = true;
				divStartBars = new List<int>();
			}
	
			// The value from the previous bar is saved only on the first tick, so repeated calls
			// within a bar keep the same previous value.
			if(IsFirstTickOfBar){prevKCDVal = KCDVal;}
			KCDpeakOut = false;
			KCDposD = false;
			KCDnegD = false;
			alrt = false;
			KCDVal = 0;
			dStart = 0;
			dEnd = 0;
			dHStart = 0;
			dHEnd = 0;
			hPeak = false;	
			deleteLastTL = false;
			KCDnewbar = 0;
			kcdP = 0;
			kcdP = 0;
			isBridging = false;
			hPeak = false;					
			pPeak = 0;
			KCDnewbar = 0;
			// Under OnBarClose this is one append per bar, so index CurrentBar in runKCD is the
			// slot just added.
			KCDVals.Add(0);
			
			barnum = CurrentBar + 1;
			// The same gate as for mKEES: every new bar, and every call once CurrentBar reaches 2.
			if(barnum > KCDprevBarNum || (RTCalc && barnum-RealTimeOffset-3 >= 0))
			{
				if(mKCD.kcd(barnum-RealTimeOffset))
				{
					runKCD(barnum);
				}
			}
			KCDprevBarNum = barnum;

			//END OF KCDMAIN
			//BEGIN OF KPO
			
			if(IsFirstTickOfBar){prevKPOVal = KPOVal;}
			peakOut = false;
			KPOposD = false;
			KPOnegD = false;
			KPOVal = 0;
			dStart = 0;
			dEnd = 0;
			hPeak = false;
			delLastTL = false;
			localVal = 0;
			globalVal = 0;
			peakOutHisto = 0;
			peakOutPrice = 0;
			isBridging = false;
			pPeak = 0;
			// Appended in step, so runKPO can write both lists at index CurrentBar.
			KPOVals.Add(0);
			KPOhistPeaks.Add(false);
			
			barnum = CurrentBar + 1;
			if(barnum > KPOprevBarNum || (RTCalc && barnum-RealTimeOffset-3 >= 0))
			{
				if(mKPO.kpo(barnum-RealTimeOffset))
				{
					runKPO(barnum);
				}
				// Newbar is set after every run of the block, whether or not kpo returned true.
				mKPO.Newbar = true;
			}

			KPOprevBarNum = barnum;
			
			//END OF KPO
			if(Bars.BarsType.DisplayName == "Xrange"){
				switch(cynoRaStopSetting)
				{
					case 1: { dev1Val = 2.4; dev3Val = 7.6; GapDistanceMultiplier = 2.25; fMALength = 5; } break;
					case 2: { dev1Val = 3.4; dev3Val = 8.4; GapDistanceMultiplier = 2.25; fMALength = 8; } break;
					case 3: { dev1Val = 4.4; dev3Val = 9.0; GapDistanceMultiplier = 2.25; fMALength = 13; } break;
					case 4: { dev1Val = 5.0; dev3Val = 10.0; GapDistanceMultiplier = 2.25; fMALength = 13; } break;
				}
			}
			
			mDS.loadData((float)Open[0], (float)High[0], (float)Low[0], (float)Close[0], CurrentBar+1, dt);
			// kstop runs for every bar, including the first barsBack bars, so mDS.data has an
			// entry at CurrentBar - 1 and CurrentBar - 2 once the block below starts.
			mDS.kstop(CurrentBar+1);
			int barNum = CurrentBar+1;
			
			// The decimal count for the RevVal texts comes from the fractional part of the tick
			// size. For example, 0.25 gives "0.25", so dot = 4 - 2 = 2; a whole tick size gives
			// "0" with no point, so dot = 0.
			double tickFraction = TickSize - (int)TickSize;
			string s = tickFraction.ToString(System.Globalization.CultureInfo.InvariantCulture);
			int dot = 0;
			
			if(s.IndexOf(".") > 0) { dot = s.Length-2; } else { dot = 0; }

			// barsBack is 30, so this block starts at CurrentBar 30, which also keeps the
			// CurrentBar-12 and CurrentBar-2 lookbacks in range.
			if(barNum > barsBack)
			{
				// Caps this bar's Strd3 at the previous Satr3 times the gap multiplier, provided
				// that Satr3 is positive. For example, Satr3 2.0 and multiplier 1.75 cap a Strd3
				// of 5.0 at 3.5.
				if(mDS.data[CurrentBar].Strd3 > (mDS.data[CurrentBar - 1].Satr3 * GapDistanceMultiplier) && mDS.data[CurrentBar - 1].Satr3 > 0)
				{
					mDS.data[CurrentBar].Strd3 = mDS.data[CurrentBar - 1].Satr3 * (float)GapDistanceMultiplier;
				}

				d3 = mDS.getVal((float)dev3Val, CurrentBar+1);
				d1 = mDS.getVal((float)dev1Val, CurrentBar+1);
				if(riskIndicator == CaltaDex.BrivovikPrivateLabelRiskInd.On)
				{
					// The text is placed at the level from two bars back, lowered by a tenth of
					// DTR, and rounded to the tick's decimal count; both texts reuse their tags,
					// so only the latest pair is shown.
					Draw.Text(this, "RevVal1", true, Math.Round(mDS.getRevVal((float)dev1Val, barNum), dot).ToString(), riskIndicatorTextOffset, (mDS.getVal((float)dev1Val, CurrentBar - 2) - DTR * RiskDistance ), 0, riskIndicatorTextColor, new Gui.Tools.SimpleFont("Arial", riskIndicatorTextSize), TextAlignment.Center, Brushes.Transparent, Brushes.Transparent, 5);
					Draw.Text(this, "RevVal2", true, Math.Round(mDS.getRevVal((float)dev3Val, barNum), dot).ToString(), riskIndicatorTextOffset, (mDS.getVal((float)dev3Val, CurrentBar - 2) - DTR * RiskDistance ), 0, riskIndicatorTextColor, new Gui.Tools.SimpleFont("Arial", riskIndicatorTextSize), TextAlignment.Center, Brushes.Transparent, Brushes.Transparent, 5);
				}
				if(relativeRisk == CaltaDex.BrivovikPrivateLabelRelRiskInd.On)
				{
					if(!holdOvernightPositions)
					{
						if(mDS.data[CurrentBar].KaosRatioTR > mDS.data[CurrentBar - 1].xAvgAvgDTR * GapDistanceMultiplier && mDS.data[CurrentBar - 1].xAvgAvgDTR > 0)
						{
							mDS.data[CurrentBar].KaosRatioTR = mDS.data[CurrentBar - 1].xAvgAvgDTR * GapDistanceMultiplier;
						}
					}
					
					// KaosRatioATR is added onto the value already stored for this bar and then
					// divided by 13, giving the mean of the 13 KaosRatioTR values from
					// CurrentBar-12 to CurrentBar.
					for(int counter = (CurrentBar-12); counter <= CurrentBar; counter++)
					{
						mDS.data[CurrentBar].KaosRatioATR += mDS.data[counter].KaosRatioTR;
					}
					mDS.data[CurrentBar].KaosRatioATR /= 13;
					// Population standard deviation of the same 13 values: the squared deviations
					// are divided by 13, not 12.
					double tempStdDev = 0;
					for(int counter = (CurrentBar-12); counter <= CurrentBar; counter++)
					{
						tempStdDev += Math.Pow((mDS.data[counter].KaosRatioTR - mDS.data[CurrentBar].KaosRatioATR), 2);
					}
					mDS.data[CurrentBar].KaosRatioStdDTR = Math.Sqrt(tempStdDev/13);
					
					double period = 2;
					
					// A period of 2 gives weight 2/3. For example, previous 3.0 and current 6.0
					// give 3.0 + 2/3 * 3.0 = 5.0. A previous value of 0 seeds the average with the
					// current value.
					double xDay = ((2 / (period + 1)));
					
					if (mDS.data[CurrentBar - 1].xAvgAvgDTR != 0)
						mDS.data[CurrentBar].xAvgAvgDTR = mDS.data[CurrentBar - 1].xAvgAvgDTR + xDay * (mDS.data[CurrentBar].KaosRatioATR - mDS.data[CurrentBar - 1].xAvgAvgDTR);
					else
						mDS.data[CurrentBar].xAvgAvgDTR = mDS.data[CurrentBar].KaosRatioATR;
					
					if (mDS.data[CurrentBar - 1].xAvgStdDevDTR != 0)
						mDS.data[CurrentBar].xAvgStdDevDTR = mDS.data[CurrentBar - 1].xAvgStdDevDTR + xDay * (mDS.data[CurrentBar].KaosRatioStdDTR - mDS.data[CurrentBar - 1].xAvgStdDevDTR);
					else
						mDS.data[CurrentBar].xAvgStdDevDTR = mDS.data[CurrentBar].KaosRatioStdDTR;
					
					double revValWeighted = mDS.data[CurrentBar].xAvgStdDevDTR * revVal;
					
					// Smoothed deviation times revVal over smoothed mean. For example, 1.0 * 2.5 /
					// 5.0 = 0.5.
					mDS.data[CurrentBar].KaosRatio = (revValWeighted) / mDS.data[CurrentBar].xAvgAvgDTR;
					
					// A 3-bar mean of KaosRatio, then a 2-bar mean of that, both read back from
					// earlier mDS.data entries.
					mDS.data[CurrentBar].AvgKaosRatio = (mDS.data[CurrentBar].KaosRatio + mDS.data[CurrentBar - 1].KaosRatio + mDS.data[CurrentBar - 2].KaosRatio)/3;
					
					mDS.data[CurrentBar].AvgAvgKaosRatio = (mDS.data[CurrentBar].AvgKaosRatio + mDS.data[CurrentBar - 1].AvgKaosRatio )/2;
					
					period = 34;
					
					// A period of 34 gives weight 2/35, about 0.057, so the shown value moves
					// slowly; it is seeded the same way when the previous value is 0.
					xDay = ((2 / (period + 1)));
					
					if (mDS.data[CurrentBar - 1].AvgAvgKaosRatio != 0)
						mDS.data[CurrentBar].xAvgAvgAvgKaosRatio = mDS.data[CurrentBar - 1].xAvgAvgAvgKaosRatio + xDay * (mDS.data[CurrentBar].AvgAvgKaosRatio - mDS.data[CurrentBar - 1].xAvgAvgAvgKaosRatio);
					else
						mDS.data[CurrentBar].xAvgAvgAvgKaosRatio = mDS.data[CurrentBar].AvgAvgKaosRatio;
					
					double relativeRiskVal = Math.Round(mDS.data[CurrentBar].xAvgAvgAvgKaosRatio, 2);

					// The y position is the mean of the two RevVal text positions, so this value
					// sits between them.
					Draw.Text(this, "RelRisk", true, relativeRiskVal.ToString(), relativeRiskTextOffset, (mDS.getVal((float)dev1Val, CurrentBar - 2) - DTR * RiskDistance + mDS.getVal((float)dev3Val, CurrentBar - 2) - DTR * RiskDistance)/2, 0, relativeRiskTextColor, new Gui.Tools.SimpleFont("Arial", relativeRiskTextSize), TextAlignment.Center, Brushes.Transparent, Brushes.Transparent, 5);
				}
			}
			
			// Once per new bar the opposite anchor is saved; every call then restarts from that
			// saved value, so repeated calls within a bar do not keep moving the anchor.
			if(CurrentBar > DSlastBar)
			{
				DSlastBar = CurrentBar;
				TempPrevOppositePrice = OppPrevDevPrice;
			}
			OppPrevDevPrice = TempPrevOppositePrice;

			//show the dots                  
			if(barNum > barsBack && warn > -42 && NumDots > 0)
			{
				D1Values[0] = d1;
				D3Values[0] = d3;
				Hash2[0] = d3;
				Hash1[0] = d1;
				// Reset(NumDots) clears the value NumDots bars back, so with Last_Ten each new
				// value pushes the oldest out of a trailing window of ten.
				if(dotsOption != CaltaDex.BrivovikPrivateLabelDotsOption.All)
				{
					if(Hash1.Count > NumDots)
					{
						Hash1.Reset(NumDots);
					}
					if(Hash2.Count > NumDots)
					{
						Hash2.Reset(NumDots);
					}
					
					if(OppHash1.Count > NumDots)
					{
						OppHash1.Reset(NumDots);
					}
					if(OppHash2.Count > NumDots)
					{
						OppHash2.Reset(NumDots);
					}
					
					if(InvOppHash1.Count > NumDots)
					{
						InvOppHash1.Reset(NumDots);
					}
					if(InvOppHash2.Count > NumDots)
					{
						InvOppHash2.Reset(NumDots);
					}
				}
				// While oscl is set, the opposite levels sit above an anchor low at Satr3 plus
				// Sdtr3 times the deviation. For example, low 100, Satr3 2 and Sdtr3 0.5 give
				// 104.2 with dev1 4.4 and 106.5 with dev3 9.0.
				if(mDS.data[CurrentBar].oscl)
				{
					// The anchor restarts at this bar's low on the first bar with oscl after a bar
					// without it, and at CurrentBar 32.
					if(CurrentBar-2 == barsBack || (mDS.data[CurrentBar].oscl && !mDS.data[CurrentBar-1].oscl))
					{
						OppPrevDevPrice = Low[0]; // in a DOWN trend the price dot is the previous high
						OppPrevDevValue = OppPrevDevPrice + (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev3Val));
						OppHash1[0] = OppPrevDevPrice + (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev1Val));
						OppHash2[0] = OppPrevDevPrice + (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev3Val));
						InvOppHash1.Reset(0);
						InvOppHash2.Reset(0);
					}
					else if(Low[0] < OppPrevDevPrice) //' level/stop necessary TO STP THE DOWN TREND BEING TRACKED ' but there could be a minor pullback before the push down and we lose our opposite level
					{
						OppPrevDevPrice = Low[0];
						OppPrevDevValue = OppPrevDevPrice + (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev3Val));
						OppHash1[0] = OppPrevDevPrice + (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev1Val));
						OppHash2[0] = OppPrevDevPrice + (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev3Val));
						InvOppHash1.Reset(0);
						InvOppHash2.Reset(0);
					}
					else if(HighSwings.Count > 1 && High[0] > FindMaxSwing(HighSwings, 4, CurrentBar))
					{
						OppPrevDevPrice = Low[0];
						InvOppHash1[0] = OppPrevDevPrice + (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev1Val));
						InvOppHash2[0] = OppPrevDevPrice + (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev3Val));
						OppHash1.Reset(0);
						OppHash2.Reset(0);
					}
					else
					{
						OppHash1[0] = OppPrevDevPrice + (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev1Val));
						OppHash2[0] = OppPrevDevPrice + (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev3Val));
						InvOppHash1.Reset(0);
						InvOppHash2.Reset(0);
					}
				}
				else
				{
					//OPPOSITE LEVELS
					if(CurrentBar-2 == barsBack || (!mDS.data[CurrentBar].oscl && mDS.data[CurrentBar-1].oscl))
					{
						OppPrevDevPrice = High[0];
						OppPrevDevValue = OppPrevDevPrice - (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev3Val));
						OppHash1[0] = OppPrevDevPrice - (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev1Val));
						OppHash2[0] = OppPrevDevPrice - (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev3Val));
						InvOppHash1.Reset(0);
						InvOppHash2.Reset(0);
					}
					else if(High[0] > OppPrevDevPrice)  //' level/stop necessary TO STP THE DOWN TREND BEING TRACKED ' but there could be a minor pullback before the push down and we lose our opposite level
					{
						OppPrevDevPrice = High[0];
						OppPrevDevValue = OppPrevDevPrice - (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev3Val));
						OppHash1[0] = OppPrevDevPrice - (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev1Val));
						OppHash2[0] = OppPrevDevPrice - (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev3Val));
						InvOppHash1.Reset(0);
						InvOppHash2.Reset(0);
					}
					else if(LowSwings.Count > 1 && Low[0] < FindMinSwing(LowSwings, 4, CurrentBar))
					{
						OppPrevDevPrice = High[0];
						InvOppHash1[0] = OppPrevDevPrice - (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev1Val));
						InvOppHash2[0] = OppPrevDevPrice - (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev3Val));
						OppHash1.Reset(0);
						OppHash2.Reset(0);
					}
					else
					{
						OppHash1[0] = OppPrevDevPrice - (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev1Val));
						OppHash2[0] = OppPrevDevPrice - (mDS.data[CurrentBar].Satr3 + (mDS.data[CurrentBar].Sdtr3 * dev3Val));
						InvOppHash1.Reset(0);
						InvOppHash2.Reset(0);
					}
				}
				// When d3 is below d1 the stops lie under price and a low at or under the level
				// alerts; when d3 is above d1 a high at or over the level alerts. Equal values
				// raise no alert.
				if(d3 < d1)
				{
					if(Low[0] <= d3)
					{
						throwAlert(alrts, "Stop Level 2 was hit at "+d3, aid, soundfile);
					}
				}
				else if(d3 > d1)
				{
					if(High[0] >= d3)
					{
						throwAlert(alrts, "Stop Level 2 was hit at "+d3, aid, soundfile);
					}
				}
				if(d3 < d1)
				{
					if(Low[0] <= d1)
					{
						throwAlert(alrts, "Stop Level 1 was hit at "+d1, aid, soundfile);
					}
				}
				else if(d3 > d1)
				{
					if(High[0] >= d1)
					{
						throwAlert(alrts, "Stop Level 1 was hit at "+d1, aid, soundfile);
					}
				}
				
				//opposite stop alerts start
				if(OppHash2[0] < OppHash1[0])
				{
					if(Low[0] <= OppHash2[0])
					{
						throwAlert(alrts, "Opposite Stop Level 2 was hit at "+OppHash2[0], aid, soundfile);
					}
				}
				else if(OppHash2[0] > OppHash1[0])
				{
					if(High[0] >= OppHash2[0])
					{
						throwAlert(alrts, "Opposite Stop Level 2 was hit at "+OppHash2[0], aid, soundfile);
					}
				}
				
				Print(OppHash2[0]+" "+OppHash1[0]);
				if(OppHash2[0] < OppHash1[0])
				{
					if(Low[0] <= OppHash1[0])
					{
						throwAlert(alrts, "Opposite Stop Level 1 was hit at "+OppHash1[0], aid, soundfile);
					}
				}
				else if(OppHash2[0] > OppHash1[0])
				{
					if(High[0] >= OppHash1[0])
					{
						throwAlert(alrts, "Opposite Stop Level 1 was hit at "+OppHash1[0], aid, soundfile);
					}
				}
				
				if(InvOppHash2[0] < InvOppHash1[0])
				{
					if(Low[0] <= InvOppHash2[0])
					{
						throwAlert(alrts, "Inverse Opposite Stop Level 2 was hit at "+InvOppHash2[0], aid, soundfile);
					}
				}
				else if(InvOppHash2[0] > InvOppHash1[0])
				{
					if(High[0] >= InvOppHash2[0])
					{
						throwAlert(alrts, "Inverse Opposite Stop Level 2 was hit at "+InvOppHash2[0], aid, soundfile);
					}
				}
				
				if(InvOppHash2[0] < InvOppHash1[0])
				{
					if(Low[0] <= InvOppHash1[0])
					{
						throwAlert(alrts, "Inverse Opposite Stop Level 1 was hit at "+InvOppHash1[0], aid, soundfile);
					}
				}
				else if(InvOppHash2[0] > InvOppHash1[0])
				{
					if(High[0] >= InvOppHash1[0])
					{
						throwAlert(alrts, "Inverse Opposite Stop Level 1 was hit at "+InvOppHash1[0], aid, soundfile);
					}
				}
			}
		}//end updateDotLocations
		
		private void throwAlert(CaltaDex.BrivovikPrivateLabelAlertEnum alrts, string msg, String aid, String soundfile)
		{
			// Only the email body carries the instrument name; the on-screen alert shows msg
			// alone.
			string mssg = "Symbol: " + Instrument.MasterInstrument.Name + '\n' + "Alert: " + msg;
			// Each enum value maps to a fixed set of channels. The platform Alert is given a
			// 10-second rearm, and every call shares the id in aid, so alerts raised within 10
			// seconds of one another are held back by the platform.
			switch (alrts)
			{
				case CaltaDex.BrivovikPrivateLabelAlertEnum.Text: 
				{ 
					Alert(aid, priority, msg, "", 10, Brushes.Black, Brushes.Yellow); 
				} break;
				case CaltaDex.BrivovikPrivateLabelAlertEnum.Sound: 
				{ 
					PlaySound(soundfile);
				} break;
				case CaltaDex.BrivovikPrivateLabelAlertEnum.Text_Sound: 
				{ 
					Alert(aid, priority, msg, soundfile, 10, Brushes.Black, Brushes.Yellow);
				} break;
				case CaltaDex.BrivovikPrivateLabelAlertEnum.Email:
				{
					SendMail(email_address, aid, mssg);
				} break;
				case CaltaDex.BrivovikPrivateLabelAlertEnum.Text_Email:
				{
					SendMail(email_address, aid, mssg);
					Alert(aid, priority, msg, "", 10, Brushes.Black, Brushes.Yellow);
				} break;
				case CaltaDex.BrivovikPrivateLabelAlertEnum.Sound_Email:
				{
					SendMail(email_address, aid, mssg);
					PlaySound(soundfile);
				} break;
				case CaltaDex.BrivovikPrivateLabelAlertEnum.All:
				{
					SendMail(email_address, aid, mssg);
					Alert(aid, priority, msg, soundfile, 10, Brushes.Black, Brushes.Yellow);
				} break;
				case CaltaDex.BrivovikPrivateLabelAlertEnum.Off:
				{
					
				} break;
			}
		}
		
		private void RemoveAllDrawObjects()
		{
			// The tag names must match the ones built in runKPO, runKCD and runKEES exactly, with
			// the same bar suffix, or the old marks stay on the chart.
			if(CalculateInRealTime)
			{
				RemoveDrawObject("KPO High Peak" + (CurrentBar - RealTimeOffset).ToString());
				RemoveDrawObject("KPO Low Peak" + (CurrentBar - RealTimeOffset).ToString());
				RemoveDrawObject("KPO Bull Div" + (CurrentBar - RealTimeOffset).ToString());
				RemoveDrawObject("KPO Bear Div" + (CurrentBar - RealTimeOffset).ToString());
				RemoveDrawObject("KCD High Peak" + (CurrentBar - RealTimeOffset).ToString());
				RemoveDrawObject("KCD Low Peak" + (CurrentBar - RealTimeOffset).ToString());
				RemoveDrawObject("KCD Bull Div" + (CurrentBar - RealTimeOffset).ToString());
				RemoveDrawObject("KCD Bear Div" + (CurrentBar - RealTimeOffset).ToString());
				RemoveDrawObject("LongTriangle" + (CurrentBar - RealTimeOffset).ToString());
				RemoveDrawObject("ShortTriangle" + (CurrentBar - RealTimeOffset).ToString());
				
				// The newest key swing is dropped only if it still matches the newest plain swing
				// and was added on this bar, so runKEES can add it again on this call without a
				// duplicate.
				if(LowKeySwings.Count > 0 && LowSwings.Count > 0 && LowKeySwings[LowKeySwings.Count-1].barnumber == LowSwings[LowSwings.Count-1].barnumber && LowKeySwingAddedOnBar == CurrentBar)
				{
					LowKeySwings.RemoveAt(LowKeySwings.Count-1);
				}
				
				if(HighSwings.Count > 0 && HighKeySwings.Count > 0 && HighKeySwings[HighKeySwings.Count-1].barnumber == HighSwings[HighSwings.Count-1].barnumber && HighKeySwingAddedOnBar == CurrentBar)
				{
					HighKeySwings.RemoveAt(HighKeySwings.Count-1);
				}

			}
		}
	}	
}
