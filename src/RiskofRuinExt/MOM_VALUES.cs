/*
 * Holds one set of per-bar values as plain get/set properties with no logic, checks or derived
 * members, so each value is exactly what a caller last assigned and defaults to zero or false.
 */
namespace RiskofRuinExt {
	/// <summary>
	/// The flag fields come in two groups of the same shape, the second marked by a _2 suffix; the
	/// class keeps no link between the groups, so each must be set on its own.
	/// </summary>
	internal class MOM_VALUES {
		private int matchingPeak;
		private int lowBarNum;
		private int highBarNum;
		private int synthLowBarNum;
		private int synthHighBarNum;
		private int histoLBarNum;
		private int histoHBarNum;
		private int divThisBar;
		/// <summary>
		/// Several properties invert the case of their field, so kxpo reads and writes KXPO and
		/// kSDIup reads KSDIup; when editing, match each property to its field by its body, not by
		/// case alone.
		/// </summary>
		private float KXPO;
		private float KXKCD;
		/// <summary>
		/// MinVal and MaxVal are independent fields; nothing here makes MinVal stay at or below
		/// MaxVal.
		/// </summary>
		private float minVal;
		/// <summary>
		/// AbsKXKCD and AbsKXPO are stored separately and are not computed from kxkcd or kxpo, so a
		/// caller that changes one value must also set its counterpart to keep them consistent.
		/// </summary>
		private float absKXKCD;
		private float absKXPO;
		private float KSDIup;
		private float KSDIdown;
		private float maxVal;
		private float lnClose;
		private float stdDev9;
		private bool KPIret, KPIhPeak, delPivot, KPIret_out, KPIhPeak_out;
		private bool KPIhigh, KPIlow;
		private bool KPIret_2, KPIhPeak_2, delPivot_2, KPIret_out_2, KPIhPeak_out_2;
		private bool KPIhigh_2, KPIlow_2;
		/// <summary>
		/// HasPO is likewise only a stored flag; it is not set from kxpo or any other member.
		/// </summary>
		private bool hasPO;
		
		public int MatchingPeak {
			get { return matchingPeak;}
			set { matchingPeak = value;}
		}
		public int LowBarNum {
			get { return lowBarNum;}
			set { lowBarNum = value;}
		}
		public int HighBarNum {
			get { return highBarNum;}
			set { highBarNum = value;}
		}
		public int SynthLowBarNum {
			get { return synthLowBarNum;}
			set { synthLowBarNum = value;}
		}
		public int SynthHighBarNum {
			get { return synthHighBarNum;}
			set { synthHighBarNum = value;}
		}
		public int HistoLBarNum {
			get { return histoLBarNum;}
			set { histoLBarNum = value;}
		}
		public int HistoHBarNum {
			get { return histoHBarNum;}
			set { histoHBarNum = value;}
		}
		public int DivThisBar {
			get { return divThisBar;}
			set { divThisBar = value;}
		}
		public float kxpo {
			get { return KXPO;}
			set { KXPO = value;}
		}
		public float kxkcd {
			get { return KXKCD;}
			set { KXKCD = value;}
		}
		public float MinVal {
			get { return minVal;}
			set { minVal = value;}
		}
		public float AbsKXKCD {
			get { return absKXKCD;}
			set { absKXKCD = value;}
		}
		public float AbsKXPO {
			get { return absKXPO;}
			set { absKXPO = value;}
		}
		public float kSDIup {
			get { return KSDIup;}
			set { KSDIup = value;}
		}
		public float kSDIdown {
			get { return KSDIdown;}
			set { KSDIdown = value;}
		}	
		public float MaxVal {
			get { return maxVal;}
			set { maxVal = value;}
		}
		public float LnClose {
			get { return lnClose;}
			set { lnClose = value;}
		}
		public float StdDev9 {
			get { return stdDev9;}
			set { stdDev9 = value;}
		}
		public bool kPIret {
			get { return KPIret;}
			set { KPIret = value;}
		}
		public bool kPIhPeak {
			get { return KPIhPeak;}
			set { KPIhPeak = value;}
		}
		public bool DelPivot {
			get { return delPivot;}
			set { delPivot = value;}
		}
		public bool kPIret_out {
			get { return KPIret_out;}
			set { KPIret_out = value;}
		}
		public bool kPIhPeak_out {
			get { return KPIhPeak_out;}
			set { KPIhPeak_out = value;}
		}
		public bool kPIhigh {
			get { return KPIhigh;}
			set { KPIhigh = value;}
		}
		public bool kPIlow {
			get { return KPIlow;}
			set { KPIlow = value;}
		}
		public bool kPIret_2 {
			get { return KPIret_2;}
			set { KPIret_2 = value;}
		}
		public bool kPIhPeak_2 {
			get { return KPIhPeak_2;}
			set { KPIhPeak_2 = value;}
		}
		public bool DelPivot_2 {
			get { return delPivot_2;}
			set { delPivot_2 = value;}
		}
		public bool kPIret_out_2 {
			get { return KPIret_out_2;}
			set { KPIret_out_2 = value;}
		}
		public bool kPIhPeak_out_2 {
			get { return KPIhPeak_out_2;}
			set { KPIhPeak_out_2 = value;}
		}
		public bool kPIhigh_2 {
			get { return KPIhigh_2;}
			set { KPIhigh_2 = value;}
		}
		public bool kPIlow_2 {
			get { return KPIlow_2;}
			set { KPIlow_2 = value;}
		}
		public bool HasPO {
			get { return hasPO;}
			set { hasPO = value;}
		}
	}
}
