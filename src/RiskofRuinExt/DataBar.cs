/*
 * Stores one price bar (open, high, low, close, bar number, date) together with the per-bar
 * results of several indicator calculations, which callers write and read through public fields.
 * The results are grouped, and each group has a SET method that stores the values it is given and
 * raises that group's ...SET flag, and a CLEAR method that zeros the group and lowers the flag, so
 * a zero value with the flag false means "not computed" rather than "computed as zero". Where a
 * group takes pivot-return inputs, its SET method also derives high and low flags from two
 * (return, peak) pairs. The four momentum records share one layout and are filled by KCD_SET,
 * KPO_SET, KMCD_SET and KMPO_SET, each of which wipes that record's secondary (_2) pivot values,
 * so the matching ..._setKPIvals_2 call has to come after it. The three constructors start every
 * group zeroed and unflagged.
 */
#region Using declarations
using System;
#endregion
namespace RiskofRuinExt
{
	/// <summary>
	/// One instance per bar; all state is public fields, so the SET and CLEAR methods are the only
	/// places that keep each value group consistent with its ...SET flag, and code that writes the
	/// fields directly has to keep the flags in step itself.
	/// </summary>
	internal class DataBar
	{
		/// <summary>
		/// Raw bar prices are kept as float; every constructor copies them unchanged, and no method
		/// here validates that Low is at or below High.
		/// </summary>
		public float    	Open;
		public float    	High;
		public float    	Low;
		public float    	Close;
		/// <summary>
		/// Integer date as supplied by the caller; the five-argument constructor, which takes no
		/// date, stores 0 here.
		/// </summary>
		public int    		Date;
		/// <summary>
		/// Only the seven-argument constructor fills this; the other two leave it at
		/// default(DateTime).
		/// </summary>
		public DateTime 	Date2;
		/// <summary>
		/// Bar index copied from the constructor argument and not changed by any method here.
		/// </summary>
		public int			  BarNum;
        public int			  RF;
        public int      peakCode;
        public bool     HighPeak;
        public bool     LowPeak;
        public bool     HighFirst;

        /// <summary>
        /// Written together by KRev_SET and zeroed together by KRev_CLEAR; read them only when
        /// KREVvalsSET is true, since an unset bar also holds 0 here.
        /// </summary>
        public float   	trd3;
        public float    atr3;
        public float    dtr3;

        /// <summary>
        /// True only between a KRev_SET call and the next KRev_CLEAR; constructors start it false.
        /// </summary>
        public bool     KREVvalsSET;
        
        /// <summary>
        /// pO and the three S...3 values plus oscl form the group written by KStop_SET and reset by
        /// KStop_CLEAR, guarded by KSTOPvalsSET.
        /// </summary>
        public float    pO; 
        public float    Strd3;
        public float    Satr3;
        public float    Sdtr3;
        public bool     oscl;
        /// <summary>
        /// Raised by KStop_SET and lowered by KStop_CLEAR; tells a reader whether the stop group
        /// above was filled for this bar.
        /// </summary>
        public bool     KSTOPvalsSET;

        /// <summary>
        /// Overwritten on every KPivot_SET call, whether or not the pivot group was already marked
        /// set.
        /// </summary>
        public int      RisingFalling;
        /// <summary>
        /// Inside and Outside are write-once per bar: KPivot_SET copies them only while
        /// KPIVOTvalsSET is still false, so after the first non-sub-indicator call they keep their
        /// values.
        /// </summary>
        public bool     Inside; 
        public bool     Outside; 
        /// <summary>
        /// Guards both the meaning of the pivot group and the write-once rule for Inside and
        /// Outside; only a KPivot_SET call with isSubIndicator false raises it.
        /// </summary>
        public bool     KPIVOTvalsSET;

        /// <summary>
        /// Raw pivot-return inputs copied by KEES_vFX_SET; KPIhigh and KPIlow below are derived
        /// from them.
        /// </summary>
        public bool     KPIret;
        public bool     KPIhPeak;
        public bool     delPivot;
        public bool     KPIret_out;
        public bool     KPIhPeak_out;
        /// <summary>
        /// Derived flags: KPIhigh is true when either (KPIret, KPIhPeak) or (KPIret_out,
        /// KPIhPeak_out) reports a return at a high peak, KPIlow when either reports one at a low;
        /// both can be true at once.
        /// </summary>
        public bool     KPIhigh;
        public bool     KPIlow;
        public float    lastHighPivot;
        public float    lastLowPivot;
        /// <summary>
        /// Written both by KEES_vFX_SET and, on its own, by KEES_vFX_SET_81, which changes no flag.
        /// </summary>
        public bool     v81_Lenter;
        public bool     v81_Senter;
        public int      longCount;
        public int      shortCount;
        public int      lastFX;
        /// <summary>
        /// KEES_vFX_SET resets both of these to 0 on every call, so any value stored here has to be
        /// written after that call for the same bar.
        /// </summary>
        public int      KEESlongFLAG;
        public int      KEESshortFLAG;
        public int      lastLongBar;
        public int      lastShortBar;
        /// <summary>
        /// Filled by KEES_vFX_SET_TD and guarded by KEES_vFXvalsSET_TD, separately from the main
        /// KEES_vFX group.
        /// </summary>
        public float    TDF;
        public float    TDS;
        /// <summary>
        /// Filled by KEES_vFX_SET_permStoTD and guarded by KEES_vFXvalsSET_permStoTD.
        /// </summary>
        public float    permStoTDF;
        public float    permStoTDS;
        /// <summary>
        /// No method here writes these two; the first two constructors zero them and KEES_vFX_CLEAR
        /// leaves them as they are.
        /// </summary>
        public float    permStoAvgDF;
        public float    permStoAvgDS;
        /// <summary>
        /// No method here writes the KEES_ values; they change only through direct field access,
        /// and KEES_vFX_CLEAR does not reset them.
        /// </summary>
        public float    KEES_lnClose;
        public float    KEES_stdDev9;
        public float    KEES_KSDIup;
        public float    KEES_KSDIdown;
        public float    KEES_KXPO;
        public float    KEES_absKXKCD;
        public float    KEES_KXKCD;

        public float    KEES_maxVal;

        /// <summary>
        /// Reset to 0 by every KEES_vFX_SET call and by KEES_vFX_CLEAR, so it has to be stored
        /// after KEES_vFX_SET for the bar.
        /// </summary>
        public float    RSIval;
        /// <summary>
        /// Three independent flags: the main KEES_vFX group, the TD pair and the permStoTD pair can
        /// each be set on its own, while KEES_vFX_CLEAR lowers all three.
        /// </summary>
        public bool     KEES_vFXvalsSET;
        public bool     KEES_vFXvalsSET_TD;
        public bool     KEES_vFXvalsSET_permStoTD;
        /// <summary>
        /// Each MOM_VALUES record below is paired with its own ...valsSET flag; the four records
        /// share field names, but each SET method fills a different subset and zeros the rest.
        /// </summary>
        public MOM_VALUES   KCDvals;
        public bool     KCDvalsSET;
        public MOM_VALUES   KPOvals;
        public bool     KPOvalsSET;
        public MOM_VALUES   KMCDvals;
        public bool     KMCDvalsSET;
        public MOM_VALUES   KMPOvals;
        public bool     KMPOvalsSET;


        /// <summary>
        /// Stores the three values as given and marks the group set; there is no range check, so
        /// any float, including 0, is kept and flagged as real.
        /// </summary>
        public void KRev_SET(float trd, float atr, float dtr)
        {
            trd3 = trd;
            atr3 = atr;
            dtr3 = dtr;
            KREVvalsSET = true;
        }

        /// <summary>
        /// Returns the group to the state the constructors give it, so a later reader that checks
        /// KREVvalsSET treats this bar as not computed.
        /// </summary>
        public void KRev_CLEAR()
        {
            this.trd3 = 0;
            this.atr3 = 0;
            this.dtr3 = 0;
            this.KREVvalsSET = false;
        }

        /// <summary>
        /// Copies all five inputs and raises KSTOPvalsSET; calling it again simply overwrites the
        /// previous values.
        /// </summary>
        public void KStop_SET(float p, float Strd, float Satr, float Sdtr, bool os)
        {
            this.pO = p;
            this.Strd3 = Strd;
            this.Satr3 = Satr;
            this.Sdtr3 = Sdtr;
            this.oscl = os;
            this.KSTOPvalsSET = true;

        }

        /// <summary>
        /// Zeros the stop values and clears oscl and the flag, the same state the constructors
        /// produce.
        /// </summary>
        public void KStop_CLEAR()
        {
            this.pO = 0;
            this.Strd3 = 0;
            this.Satr3 = 0;
            this.Sdtr3 = 0;
            this.oscl = false;
            this.KSTOPvalsSET = false;

        }

        /// <summary>
        /// RisingFalling is always replaced, while Inside and Outside are taken only while the
        /// group is unset. Example: a call with isSubIndicator true and inside true stores Inside =
        /// true but leaves the flag false; a later call with isSubIndicator false and inside false
        /// then overwrites Inside to false and raises the flag; any call after that changes
        /// RisingFalling only.
        /// </summary>
        public void KPivot_SET(int RF, bool inside, bool outside, bool isSubIndicator)
        {
            this.RisingFalling = RF;
            // This check keeps the first non-sub-indicator values of Inside and Outside; without
            // it each later call for the same bar would replace them.
            if (this.KPIVOTvalsSET == false)
            {
                this.Inside = inside;
                this.Outside = outside;
            }
            // Sub-indicator calls never raise the flag, so they cannot lock Inside and Outside
            // against a later main-indicator call.
            if (isSubIndicator == false)
            {
                this.KPIVOTvalsSET = true;
            }
        }

        /// <summary>
        /// Unlike KPivot_SET, this resets Inside, Outside and the flag together, so the next
        /// KPivot_SET after it would write Inside and Outside again.
        /// </summary>
        private void KPivot_CLEAR()
        {
            this.RisingFalling =  0;
            this.Inside = false;
            this.Outside = false;
            this.KPIVOTvalsSET = false;

        }

        /// <summary>
        /// Argument order differs from field order: lFX goes to lastFX, lLb to lastLongBar, lSb to
        /// lastShortBar, lc to longCount and sc to shortCount. After copying the inputs it
        /// recomputes KPIhigh and KPIlow, zeros the two KEES flags and RSIval, and raises
        /// KEES_vFXvalsSET; TDF, TDS and the permSto values are left alone.
        /// </summary>
        public void KEES_vFX_SET(bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o,
                    float lastHP, float lastLP, bool l81, bool s81, int lFX, int lLb, int lSb,  int lc, int sc)
        {
            this.KPIret = KPIr;
            this.KPIhPeak = KPIhP;
            this.delPivot = delP;
            this.KPIret_out = KPIr_o;
            this.KPIhPeak_out = KPIhP_o;
            this.lastHighPivot = lastHP;
            this.lastLowPivot = lastLP;
            this.v81_Lenter = l81;
            this.v81_Senter = s81;
            this.lastFX = lFX;
            this.lastLongBar = lLb;
            this.lastShortBar = lSb;
            this.longCount = lc;
            this.shortCount = sc;

            // Both derived flags are cleared first so that a bar set twice does not keep a high or
            // low from the earlier call when the new inputs report no return.
            this.KPIhigh = false;
            this.KPIlow = false;

            // First pair: a return with KPIhPeak true marks a high, with KPIhPeak false a low; if
            // KPIret is false this pair contributes nothing.
            if (this.KPIret == true)
            {
                if (this.KPIhPeak == true)
                {
                    this.KPIhigh = true;
                }
                else if (this.KPIhPeak == false)
                {
                    this.KPIlow = true;
                }
            }
            // Second pair adds to the first rather than replacing it. Example: KPIret true,
            // KPIhPeak false, KPIret_out true, KPIhPeak_out true gives KPIlow true from the first
            // pair and KPIhigh true from the second; with both ret flags false, both derived flags
            // stay false.
            if (this.KPIret_out == true)
            {
                if (this.KPIhPeak_out == true)
                {
                    this.KPIhigh = true;
                }
                else if (this.KPIhPeak_out == false)
                {
                    this.KPIlow = true;
                }
            }
 

            // These reset values mean the KEES flags and RSIval start every set at 0, so code that
            // computes them must run after this method for the bar.
            this.KEESlongFLAG = 0;
            this.KEESshortFLAG = 0;
            this.RSIval = 0;

            // Only the main group's flag is raised here; the TD and permStoTD flags keep whatever
            // state they had.
            this.KEES_vFXvalsSET = true;
        }

        /// <summary>
        /// Clears the main KEES_vFX group and both the TD and permStoTD pairs, lowering all three
        /// flags, so one call undoes KEES_vFX_SET, KEES_vFX_SET_TD and KEES_vFX_SET_permStoTD
        /// together. The v81 entry flags are not reset here.
        /// </summary>
        public void KEES_vFX_CLEAR()
        {
            this.KPIret = false;
            this.KPIhPeak = false;
            this.delPivot = false;
            this.KPIret_out = false;
            this.KPIhPeak_out = false;
            this.lastHighPivot = 0;
            this.lastLowPivot = 0;
            this.lastFX = 0;
            this.lastLongBar = 0;
            this.lastShortBar = 0;
            this.longCount = 0;
            this.shortCount = 0;
            this.KPIhigh = false;
            this.KPIlow = false;
            this.KEESlongFLAG = 0;
            this.KEESshortFLAG = 0;
            this.RSIval = 0;
            this.KEES_vFXvalsSET = false;
            this.TDF = 0;
            this.TDS = 0;
            this.KEES_vFXvalsSET_TD = false;
            this.permStoTDF = 0;
            this.permStoTDS = 0;
            this.KEES_vFXvalsSET_permStoTD = false;

        }
 
        /// <summary>
        /// Can be called before or after KEES_vFX_SET, since neither touches the other's fields or
        /// flag.
        /// </summary>
        public void KEES_vFX_SET_TD(float tdf, float tds)
        {
            this.TDF = tdf;
            this.TDS = tds;
            this.KEES_vFXvalsSET_TD = true;
        }


        /// <summary>
        /// Same pattern as the TD setter, with its own flag, so a bar may have permStoTD values
        /// without TD values and the other way round.
        /// </summary>
        public void KEES_vFX_SET_permStoTD(float pstdf, float pstds)
        {
            this.permStoTDF = pstdf;
            this.permStoTDS = pstds;
            this.KEES_vFXvalsSET_permStoTD = true;
        }


        /// <summary>
        /// Overwrites only the two v81 flags and raises no ...SET flag, so a reader cannot tell
        /// from flags whether this was called; a later KEES_vFX_SET replaces these values with its
        /// l81 and s81 arguments.
        /// </summary>
        public void KEES_vFX_SET_81(bool Lenter, bool Senter)
        {
            this.v81_Lenter = Lenter;
            this.v81_Senter = Senter;
        }

        /// <summary>
        /// Fills KCDvals as a KXKCD-style record: kxkcd and AbsKXKCD are stored while MinVal and
        /// AbsKXPO are forced to 0, and the synthetic bar numbers are zeroed because this method
        /// takes none. It then derives kPIhigh and kPIlow from the two pivot pairs, wipes the _2
        /// values and raises KCDvalsSET.
        /// </summary>
        public  void KCD_SET(float KSDIup, float KSDIdown, float KXPO, float KXKCD, float absKXKCD, float maxVal,
                      int matchingPeak, int lowBarNum, int highBarNum, int histoLBarNum, int histoHBarNUM,
                      float lnClose, float stdDev9, bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o,
                      int divTB)
        {
            this.KCDvals.MatchingPeak = matchingPeak;
            this.KCDvals.LowBarNum = lowBarNum;
            this.KCDvals.HighBarNum = highBarNum;
            // This record never carries synthetic bar numbers; only the KMCD and KMPO setters take
            // them.
            this.KCDvals.SynthLowBarNum    = 0;
            this.KCDvals.SynthHighBarNum   = 0;
            this.KCDvals.HistoLBarNum = histoLBarNum;
            this.KCDvals.HistoHBarNum = histoHBarNUM;
            this.KCDvals.DivThisBar = divTB;
            this.KCDvals.kxpo = KXPO;
            this.KCDvals.kxkcd = KXKCD;
            // The PO-side values are not part of this record, so they are zeroed rather than left
            // from any earlier set.
            this.KCDvals.MinVal = 0;
            this.KCDvals.AbsKXKCD = absKXKCD;
            this.KCDvals.AbsKXPO = 0;
            this.KCDvals.kSDIup = KSDIup;
            this.KCDvals.kSDIdown = KSDIdown;
            this.KCDvals.MaxVal = maxVal;
            this.KCDvals.LnClose = lnClose;
            this.KCDvals.StdDev9 = stdDev9;
            this.KCDvals.kPIret = KPIr;
            this.KCDvals.kPIhPeak = KPIhP;
            this.KCDvals.DelPivot = delP;
            this.KCDvals.kPIret_out = KPIr_o;
            this.KCDvals.kPIhPeak_out = KPIhP_o;
            this.KCDvals.kPIhigh = false;
            this.KCDvals.kPIlow = false;
            // HasPO is reset on every set, so anything that marks it true has to run after KCD_SET
            // for the bar.
            this.KCDvals.HasPO = false;

            // Same two-pair rule as in KEES_vFX_SET, applied to the record's own copies: a return
            // at a high peak on either pair sets kPIhigh, a return at a low peak on either pair
            // sets kPIlow, and both flags were cleared just above.
            if (this.KCDvals.kPIret == true)
            {
                if (this.KCDvals.kPIhPeak == true)
                {
                    this.KCDvals.kPIhigh = true;
                }
                else if (this.KCDvals.kPIhPeak == false)
                {
                    this.KCDvals.kPIlow = true;
                }

            }
            if (this.KCDvals.kPIret_out == true)
            {
                if (this.KCDvals.kPIhPeak_out == true)
                {
                    this.KCDvals.kPIhigh = true;
                }
                else if (this.KCDvals.kPIhPeak_out == false)
                {
                    this.KCDvals.kPIlow = true;
                }
            }

            // The secondary pivot set is wiped on each KCD_SET, so KCD_setKPIvals_2 must be called
            // after this for its values to survive.
            this.KCDvals.kPIret_2 = false;
            this.KCDvals.kPIhPeak_2 = false;
            this.KCDvals.DelPivot_2 = false;
            this.KCDvals.kPIret_out_2 = false;
            this.KCDvals.kPIhPeak_out_2 = false;
            this.KCDvals.kPIhigh_2 = false;
            this.KCDvals.kPIlow_2 = false;


            // Raised last, after every field of the record has been written.
            this.KCDvalsSET = true;

        }

        /// <summary>
        /// Zeros every field of KCDvals, including HasPO and the secondary set, and lowers
        /// KCDvalsSET, matching the constructors' starting state.
        /// </summary>
        public void KCD_CLEAR()
        {
            this.KCDvals.MatchingPeak = 0;
            this.KCDvals.LowBarNum = 0;
            this.KCDvals.HighBarNum = 0;
            this.KCDvals.SynthLowBarNum = 0;
            this.KCDvals.SynthHighBarNum = 0;
            this.KCDvals.HistoLBarNum = 0;
            this.KCDvals.HistoHBarNum = 0;
            this.KCDvals.DivThisBar = 0;
            this.KCDvals.kxpo = 0;
            this.KCDvals.kxkcd = 0;
            this.KCDvals.MinVal = 0;
            this.KCDvals.AbsKXKCD = 0;
            this.KCDvals.AbsKXPO = 0;
            this.KCDvals.kSDIup = 0;
            this.KCDvals.kSDIdown = 0;
            this.KCDvals.MaxVal = 0;
            this.KCDvals.LnClose = 0;
            this.KCDvals.StdDev9 = 0;
            this.KCDvals.kPIret = false;
            this.KCDvals.kPIhPeak = false;
            this.KCDvals.DelPivot = false;
            this.KCDvals.kPIret_out = false;
            this.KCDvals.kPIhPeak_out = false;
            this.KCDvals.kPIhigh = false;
            this.KCDvals.kPIlow = false;
            this.KCDvals.kPIret_2 = false;
            this.KCDvals.kPIhPeak_2 = false;
            this.KCDvals.DelPivot_2 = false;
            this.KCDvals.kPIret_out_2 = false;
            this.KCDvals.kPIhPeak_out_2 = false;
            this.KCDvals.kPIhigh_2 = false;
            this.KCDvals.kPIlow_2 = false;
            this.KCDvals.HasPO = false;
            this.KCDvalsSET = false;

        }

        /// <summary>
        /// Fills only the secondary pivot set of KCDvals and derives kPIhigh_2 and kPIlow_2; the
        /// primary values and KCDvalsSET are not touched, so this only adds to a record already
        /// filled by KCD_SET.
        /// </summary>
        public  void KCD_setKPIvals_2(bool KPIr_2, bool KPIhP_2, bool delP_2, bool KPIr_o_2, bool KPIhP_o_2)
        {
            this.KCDvals.kPIret_2 = KPIr_2;
            this.KCDvals.kPIhPeak_2 = KPIhP_2;
            this.KCDvals.DelPivot_2 = delP_2;
            this.KCDvals.kPIret_out_2 = KPIr_o_2;
            this.KCDvals.kPIhPeak_out_2 = KPIhP_o_2;
            // Clearing both derived flags first means a second call with no returns leaves neither
            // high nor low set.
            this.KCDvals.kPIhigh_2 = false;
            this.KCDvals.kPIlow_2 = false;

            // First secondary pair: with kPIret_2 true, kPIhPeak_2 decides between high and low.
            if (this.KCDvals.kPIret_2 == true)
            {
                if (this.KCDvals.kPIhPeak_2 == true)
                {
                    this.KCDvals.kPIhigh_2 = true;
                }
                else if (this.KCDvals.kPIhPeak_2 == false)
                {
                    this.KCDvals.kPIlow_2 = true;
                }

            }
            // Second secondary pair can add the opposite flag; for example kPIret_2 true with a
            // low peak and kPIret_out_2 true with a high peak sets both kPIlow_2 and kPIhigh_2.
            if (this.KCDvals.kPIret_out_2 == true)
            {
                if (this.KCDvals.kPIhPeak_out_2 == true)
                {
                    this.KCDvals.kPIhigh_2 = true;
                }
                else if (this.KCDvals.kPIhPeak_out_2 == false)
                {
                    this.KCDvals.kPIlow_2 = true;
                }

            }
            
        }
   
        /// <summary>
        /// Fills KPOvals as a KXPO-style record, the mirror of KCD_SET: MinVal and AbsKXPO are
        /// stored while kxkcd and AbsKXKCD are zeroed, synthetic bar numbers are zeroed, kPIhigh
        /// and kPIlow are derived, the _2 set is wiped and KPOvalsSET is raised.
        /// </summary>
        public void KPO_SET(float KSDIup, float KSDIdown, float KXPO, float minVal, float absKXPO, float maxVal,
                    int matchingPeak, int lowBarNum, int highBarNum, int histoLBarNum, int histoHBarNUM,float lnClose,
                    float stdDev9, bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o, int divTB)
        {
            this.KPOvals.MatchingPeak = matchingPeak;
            this.KPOvals.LowBarNum = lowBarNum;
            this.KPOvals.HighBarNum = highBarNum;
            // No synthetic bar numbers are taken by this setter, so they are always 0 in this
            // record after it runs.
            this.KPOvals.SynthLowBarNum = 0;
            this.KPOvals.SynthHighBarNum = 0;
            this.KPOvals.HistoLBarNum = histoLBarNum;
            this.KPOvals.HistoHBarNum = histoHBarNUM;
            this.KPOvals.DivThisBar = divTB;
            this.KPOvals.kxpo = KXPO;
            // The KCD-side values do not belong in this record and are zeroed on every set.
            this.KPOvals.kxkcd = 0;
            this.KPOvals.MinVal = minVal;
            this.KPOvals.AbsKXKCD = 0;
            this.KPOvals.AbsKXPO = absKXPO;
            this.KPOvals.kSDIup = KSDIup;
            this.KPOvals.kSDIdown = KSDIdown;
            this.KPOvals.MaxVal = maxVal;
            this.KPOvals.LnClose = lnClose;
            this.KPOvals.StdDev9 = stdDev9;
            this.KPOvals.kPIret = KPIr;
            this.KPOvals.kPIhPeak = KPIhP;
            this.KPOvals.DelPivot = delP;
            this.KPOvals.kPIret_out = KPIr_o;
            this.KPOvals.kPIhPeak_out = KPIhP_o;
            this.KPOvals.kPIhigh = false;
            this.KPOvals.kPIlow = false;

            // Derivation of kPIhigh and kPIlow follows the same two-pair rule as the other
            // setters, using the values just copied into KPOvals.
            if (this.KPOvals.kPIret == true)
            {
                if (this.KPOvals.kPIhPeak == true)
                {
                    this.KPOvals.kPIhigh = true;
                }
                else if (this.KPOvals.kPIhPeak == false)
                {
                    this.KPOvals.kPIlow = true;
                }

            }
            if (this.KPOvals.kPIret_out == true)
            {
                if (this.KPOvals.kPIhPeak_out == true)
                {
                    this.KPOvals.kPIhigh = true;
                }
                else if (this.KPOvals.kPIhPeak_out == false)
                {
                    this.KPOvals.kPIlow = true;
                }
            }

            // Secondary set wiped here, so KPO_setKPIvals_2 has to follow KPO_SET.
            this.KPOvals.kPIret_2 = false;
            this.KPOvals.kPIhPeak_2 = false;
            this.KPOvals.DelPivot_2 = false;
            this.KPOvals.kPIret_out_2 = false;
            this.KPOvals.kPIhPeak_out_2 = false;
            this.KPOvals.kPIhigh_2 = false;
            this.KPOvals.kPIlow_2 = false;

            this.KPOvalsSET = true;

        }

        /// <summary>
        /// Zeros every KPOvals field listed, including the secondary set, and lowers KPOvalsSET.
        /// </summary>
        public void KPO_CLEAR()
        {
            this.KPOvals.MatchingPeak = 0;
            this.KPOvals.LowBarNum = 0;
            this.KPOvals.HighBarNum = 0;
            this.KPOvals.SynthLowBarNum = 0;
            this.KPOvals.SynthHighBarNum = 0;
            this.KPOvals.HistoLBarNum = 0;
            this.KPOvals.HistoHBarNum = 0;
            this.KPOvals.DivThisBar = 0;
            this.KPOvals.kxpo = 0;
            this.KPOvals.kxkcd = 0;
            this.KPOvals.MinVal = 0;
            this.KPOvals.AbsKXKCD = 0;
            this.KPOvals.AbsKXPO = 0;
            this.KPOvals.kSDIup = 0;
            this.KPOvals.kSDIdown = 0;
            this.KPOvals.MaxVal = 0;
            this.KPOvals.LnClose = 0;
            this.KPOvals.StdDev9 = 0;
            this.KPOvals.kPIret = false;
            this.KPOvals.kPIhPeak = false;
            this.KPOvals.DelPivot = false;
            this.KPOvals.kPIret_out = false;
            this.KPOvals.kPIhPeak_out = false;
            this.KPOvals.kPIhigh = false;
            this.KPOvals.kPIlow = false;
            this.KPOvals.kPIret_2 = false;
            this.KPOvals.kPIhPeak_2 = false;
            this.KPOvals.DelPivot_2 = false;
            this.KPOvals.kPIret_out_2 = false;
            this.KPOvals.kPIhPeak_out_2 = false;
            this.KPOvals.kPIhigh_2 = false;
            this.KPOvals.kPIlow_2 = false;
            this.KPOvalsSET = false;

        }

        /// <summary>
        /// Replaces only the five primary pivot inputs of KPOvals; kPIhigh and kPIlow are not
        /// recomputed here and keep the values from the last KPO_SET.
        /// </summary>
        public  void KPO_setKPIvals(bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o)
        {
            this.KPOvals.kPIret = KPIr;
            this.KPOvals.kPIhPeak = KPIhP;
            this.KPOvals.DelPivot = delP;
            this.KPOvals.kPIret_out = KPIr_o;
            this.KPOvals.kPIhPeak_out = KPIhP_o;
        }

        /// <summary>
        /// Secondary pivot set for KPOvals, with kPIhigh_2 and kPIlow_2 derived by the same
        /// two-pair rule; the primary values and KPOvalsSET are unchanged.
        /// </summary>
        public  void KPO_setKPIvals_2(bool KPIr_2, bool KPIhP_2, bool delP_2, bool KPIr_o_2, bool KPIhP_o_2)
        {
            this.KPOvals.kPIret_2 = KPIr_2;
            this.KPOvals.kPIhPeak_2 = KPIhP_2;
            this.KPOvals.DelPivot_2 = delP_2;
            this.KPOvals.kPIret_out_2 = KPIr_o_2;
            this.KPOvals.kPIhPeak_out_2 = KPIhP_o_2;
            this.KPOvals.kPIhigh_2 = false;
            this.KPOvals.kPIlow_2 = false;

            // If kPIret_2 is false this pair leaves both derived flags as just cleared.
            if (this.KPOvals.kPIret_2 == true)
            {
                if (this.KPOvals.kPIhPeak_2 == true)
                {
                    this.KPOvals.kPIhigh_2 = true;
                }
                else if (this.KPOvals.kPIhPeak_2 == false)
                {
                    this.KPOvals.kPIlow_2 = true;
                }

            }
            // The out pair is checked independently, so it can set the flag the first pair did
            // not.
            if (this.KPOvals.kPIret_out_2 == true)
            {
                if (this.KPOvals.kPIhPeak_out_2 == true)
                {
                    this.KPOvals.kPIhigh_2 = true;
                }
                else if (this.KPOvals.kPIhPeak_out_2 == false)
                {
                    this.KPOvals.kPIlow_2 = true;
                }

            }        
        }

        /// <summary>
        /// Same shape as KCD_SET for KMCDvals, with one difference: the synthetic low and high bar
        /// numbers are stored from the arguments instead of being zeroed. MinVal and AbsKXPO are
        /// still forced to 0 and HasPO is reset.
        /// </summary>
        public void KMCD_SET (float KSDIup, float KSDIdown, float KXPO, float KXKCD, float absKXKCD, float maxVal,
                      int matchingPeak, int lowBarNum, int highBarNum,  int synthLowBarNum, int synthHighBarNum,
                      int histoLBarNum, int histoHBarNUM,
                      float lnClose, float stdDev9, bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o,
                      int divTB)
        {
            this.KMCDvals.MatchingPeak = matchingPeak;
            this.KMCDvals.LowBarNum = lowBarNum;
            this.KMCDvals.HighBarNum = highBarNum;
            // Only this setter and KMPO_SET take synthetic bar numbers; in KCDvals and KPOvals
            // these stay 0.
            this.KMCDvals.SynthLowBarNum    = synthLowBarNum;
            this.KMCDvals.SynthHighBarNum   = synthHighBarNum;
            this.KMCDvals.HistoLBarNum = histoLBarNum;
            this.KMCDvals.HistoHBarNum = histoHBarNUM;
            this.KMCDvals.DivThisBar = divTB;
            this.KMCDvals.kxpo = KXPO;
            this.KMCDvals.kxkcd = KXKCD;
            // PO-side fields do not apply to this record and are zeroed on every set.
            this.KMCDvals.MinVal = 0;
            this.KMCDvals.AbsKXKCD = absKXKCD;
            this.KMCDvals.AbsKXPO = 0;
            this.KMCDvals.kSDIup = KSDIup;
            this.KMCDvals.kSDIdown = KSDIdown;
            this.KMCDvals.MaxVal = maxVal;
            this.KMCDvals.LnClose = lnClose;
            this.KMCDvals.StdDev9 = stdDev9;
            this.KMCDvals.kPIret = KPIr;
            this.KMCDvals.kPIhPeak = KPIhP;
            this.KMCDvals.DelPivot = delP;
            this.KMCDvals.kPIret_out = KPIr_o;
            this.KMCDvals.kPIhPeak_out = KPIhP_o;
            this.KMCDvals.kPIhigh = false;
            this.KMCDvals.kPIlow = false;
            this.KMCDvals.HasPO = false;

            // kPIhigh and kPIlow come from the two pivot pairs just copied; both start false
            // above, so a bar with no returns ends with neither set.
            if (this.KMCDvals.kPIret == true)
            {
                if (this.KMCDvals.kPIhPeak == true)
                {
                    this.KMCDvals.kPIhigh = true;
                }
                else if (this.KMCDvals.kPIhPeak == false)
                {
                    this.KMCDvals.kPIlow = true;
                }

            }
            if (this.KMCDvals.kPIret_out == true)
            {
                if (this.KMCDvals.kPIhPeak_out == true)
                {
                    this.KMCDvals.kPIhigh = true;
                }
                else if (this.KMCDvals.kPIhPeak_out == false)
                {
                    this.KMCDvals.kPIlow = true;
                }
            }
            // Wiping the secondary set means KMCD_setKPIvals_2 must run after KMCD_SET.
            this.KMCDvals.kPIret_2 = false;
            this.KMCDvals.kPIhPeak_2 = false;
            this.KMCDvals.DelPivot_2 = false;
            this.KMCDvals.kPIret_out_2 = false;
            this.KMCDvals.kPIhPeak_out_2 = false;
            this.KMCDvals.kPIhigh_2 = false;
            this.KMCDvals.kPIlow_2 = false;


            this.KMCDvalsSET = true;

        }

        /// <summary>
        /// Zeros every KMCDvals field, including HasPO and the secondary set, and lowers
        /// KMCDvalsSET.
        /// </summary>
        public void KMCD_CLEAR()
        {
            this.KMCDvals.MatchingPeak = 0;
            this.KMCDvals.LowBarNum = 0;
            this.KMCDvals.HighBarNum = 0;
            this.KMCDvals.SynthLowBarNum = 0;
            this.KMCDvals.SynthHighBarNum = 0;
            this.KMCDvals.HistoLBarNum = 0;
            this.KMCDvals.HistoHBarNum = 0;
            this.KMCDvals.DivThisBar = 0;
            this.KMCDvals.kxpo = 0;
            this.KMCDvals.kxkcd = 0;
            this.KMCDvals.MinVal = 0;
            this.KMCDvals.AbsKXKCD = 0;
            this.KMCDvals.AbsKXPO = 0;
            this.KMCDvals.kSDIup = 0;
            this.KMCDvals.kSDIdown = 0;
            this.KMCDvals.MaxVal = 0;
            this.KMCDvals.LnClose = 0;
            this.KMCDvals.StdDev9 = 0;
            this.KMCDvals.kPIret = false;
            this.KMCDvals.kPIhPeak = false;
            this.KMCDvals.DelPivot = false;
            this.KMCDvals.kPIret_out = false;
            this.KMCDvals.kPIhPeak_out = false;
            this.KMCDvals.kPIhigh = false;
            this.KMCDvals.kPIlow = false;
            this.KMCDvals.kPIret_2 = false;
            this.KMCDvals.kPIhPeak_2 = false;
            this.KMCDvals.DelPivot_2 = false;
            this.KMCDvals.kPIret_out_2 = false;
            this.KMCDvals.kPIhPeak_out_2 = false;
            this.KMCDvals.kPIhigh_2 = false;
            this.KMCDvals.kPIlow_2 = false;
            this.KMCDvals.HasPO = false;
            this.KMCDvalsSET = false;

        }

        /// <summary>
        /// Adds the secondary pivot set to KMCDvals and derives kPIhigh_2 and kPIlow_2; it does not
        /// raise KMCDvalsSET, so a record filled only by this call still reads as not set.
        /// </summary>
        public void KMCD_setKPIvals_2(bool KPIr_2, bool KPIhP_2, bool delP_2, bool KPIr_o_2, bool KPIhP_o_2)
        {
            this.KMCDvals.kPIret_2 = KPIr_2;
            this.KMCDvals.kPIhPeak_2 = KPIhP_2;
            this.KMCDvals.DelPivot_2 = delP_2;
            this.KMCDvals.kPIret_out_2 = KPIr_o_2;
            this.KMCDvals.kPIhPeak_out_2 = KPIhP_o_2;
            this.KMCDvals.kPIhigh_2 = false;
            this.KMCDvals.kPIlow_2 = false;

            // A return on the first secondary pair marks high or low according to kPIhPeak_2.
            if (this.KMCDvals.kPIret_2 == true)
            {
                if (this.KMCDvals.kPIhPeak_2 == true)
                {
                    this.KMCDvals.kPIhigh_2 = true;
                }
                else if (this.KMCDvals.kPIhPeak_2 == false)
                {
                    this.KMCDvals.kPIlow_2 = true;
                }

            }
            // The out pair can set the other flag as well, so both kPIhigh_2 and kPIlow_2 may end
            // true.
            if (this.KMCDvals.kPIret_out_2 == true)
            {
                if (this.KMCDvals.kPIhPeak_out_2 == true)
                {
                    this.KMCDvals.kPIhigh_2 = true;
                }
                else if (this.KMCDvals.kPIhPeak_out_2 == false)
                {
                    this.KMCDvals.kPIlow_2 = true;
                }

            }
            
        }
   
        /// <summary>
        /// Same shape as KPO_SET for KMPOvals, but synthetic bar numbers are stored from the
        /// arguments. MinVal and AbsKXPO are kept, kxkcd and AbsKXKCD are zeroed, kPIhigh and
        /// kPIlow are derived, the _2 set is wiped and KMPOvalsSET is raised.
        /// </summary>
        public void KMPO_SET(float KSDIup, float KSDIdown, float KXPO, float minVal, float absKXPO, float maxVal,
                    int matchingPeak, int lowBarNum, int highBarNum, int synthLowBarNum, int synthHighBarNum,
                    int histoLBarNum, int histoHBarNUM,float lnClose,
                    float stdDev9, bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o, int divTB)
        {
            this.KMPOvals.MatchingPeak = matchingPeak;
            this.KMPOvals.LowBarNum = lowBarNum;
            this.KMPOvals.HighBarNum = highBarNum;
            // Synthetic bar numbers come from the caller here, unlike in KPO_SET where they are
            // forced to 0.
            this.KMPOvals.SynthLowBarNum = synthLowBarNum;
            this.KMPOvals.SynthHighBarNum = synthHighBarNum;
            this.KMPOvals.HistoLBarNum = histoLBarNum;
            this.KMPOvals.HistoHBarNum = histoHBarNUM;
            this.KMPOvals.DivThisBar = divTB;
            this.KMPOvals.kxpo = KXPO;
            // KCD-side values are zeroed because this is the PO-style record.
            this.KMPOvals.kxkcd = 0;
            this.KMPOvals.MinVal = minVal;
            this.KMPOvals.AbsKXKCD = 0;
            this.KMPOvals.AbsKXPO = absKXPO;
            this.KMPOvals.kSDIup = KSDIup;
            this.KMPOvals.kSDIdown = KSDIdown;
            this.KMPOvals.MaxVal = maxVal;
            this.KMPOvals.LnClose = lnClose;
            this.KMPOvals.StdDev9 = stdDev9;
            this.KMPOvals.kPIret = KPIr;
            this.KMPOvals.kPIhPeak = KPIhP;
            this.KMPOvals.DelPivot = delP;
            this.KMPOvals.kPIret_out = KPIr_o;
            this.KMPOvals.kPIhPeak_out = KPIhP_o;
            this.KMPOvals.kPIhigh = false;
            this.KMPOvals.kPIlow = false;

            // Derived flags follow the two-pair rule: either pair reporting a return at a high
            // peak sets kPIhigh, at a low peak sets kPIlow.
            if (this.KMPOvals.kPIret == true)
            {
                if (this.KMPOvals.kPIhPeak == true)
                {
                    this.KMPOvals.kPIhigh = true;
                }
                else if (this.KMPOvals.kPIhPeak == false)
                {
                    this.KMPOvals.kPIlow = true;
                }

            }
            if (this.KMPOvals.kPIret_out == true)
            {
                if (this.KMPOvals.kPIhPeak_out == true)
                {
                    this.KMPOvals.kPIhigh = true;
                }
                else if (this.KMPOvals.kPIhPeak_out == false)
                {
                    this.KMPOvals.kPIlow = true;
                }
            }

            // Secondary set wiped, so KMPO_setKPIvals_2 must be called after KMPO_SET for the same
            // bar.
            this.KMPOvals.kPIret_2 = false;
            this.KMPOvals.kPIhPeak_2 = false;
            this.KMPOvals.DelPivot_2 = false;
            this.KMPOvals.kPIret_out_2 = false;
            this.KMPOvals.kPIhPeak_out_2 = false;
            this.KMPOvals.kPIhigh_2 = false;
            this.KMPOvals.kPIlow_2 = false;

            this.KMPOvalsSET = true;

        }

        /// <summary>
        /// Zeros all the listed KMPOvals fields and lowers KMPOvalsSET.
        /// </summary>
        public void KMPO_CLEAR()
        {
            this.KMPOvals.MatchingPeak = 0;
            this.KMPOvals.LowBarNum = 0;
            this.KMPOvals.HighBarNum = 0;
            this.KMPOvals.SynthLowBarNum = 0;
            this.KMPOvals.SynthHighBarNum = 0;
            this.KMPOvals.HistoLBarNum = 0;
            this.KMPOvals.HistoHBarNum = 0;
            this.KMPOvals.DivThisBar = 0;
            this.KMPOvals.kxpo = 0;
            this.KMPOvals.kxkcd = 0;
            this.KMPOvals.MinVal = 0;
            this.KMPOvals.AbsKXKCD = 0;
            this.KMPOvals.AbsKXPO = 0;
            this.KMPOvals.kSDIup = 0;
            this.KMPOvals.kSDIdown = 0;
            this.KMPOvals.MaxVal = 0;
            this.KMPOvals.LnClose = 0;
            this.KMPOvals.StdDev9 = 0;
            this.KMPOvals.kPIret = false;
            this.KMPOvals.kPIhPeak = false;
            this.KMPOvals.DelPivot = false;
            this.KMPOvals.kPIret_out = false;
            this.KMPOvals.kPIhPeak_out = false;
            this.KMPOvals.kPIhigh = false;
            this.KMPOvals.kPIlow = false;
            this.KMPOvals.kPIret_2 = false;
            this.KMPOvals.kPIhPeak_2 = false;
            this.KMPOvals.DelPivot_2 = false;
            this.KMPOvals.kPIret_out_2 = false;
            this.KMPOvals.kPIhPeak_out_2 = false;
            this.KMPOvals.kPIhigh_2 = false;
            this.KMPOvals.kPIlow_2 = false;
            this.KMPOvalsSET = false;

        }

        /// <summary>
        /// Overwrites only the five primary pivot inputs of KMPOvals; kPIhigh and kPIlow are not
        /// recomputed and keep their values from the last KMPO_SET.
        /// </summary>
        public  void KMPO_setKPIvals(bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o)
        {
            this.KMPOvals.kPIret = KPIr;
            this.KMPOvals.kPIhPeak = KPIhP;
            this.KMPOvals.DelPivot = delP;
            this.KMPOvals.kPIret_out = KPIr_o;
            this.KMPOvals.kPIhPeak_out = KPIhP_o;
        }

        /// <summary>
        /// Secondary pivot set for KMPOvals with its derived high and low flags; KMPOvalsSET is not
        /// changed.
        /// </summary>
        public  void KMPO_setKPIvals_2(bool KPIr_2, bool KPIhP_2, bool delP_2, bool KPIr_o_2, bool KPIhP_o_2)
        {
            this.KMPOvals.kPIret_2 = KPIr_2;
            this.KMPOvals.kPIhPeak_2 = KPIhP_2;
            this.KMPOvals.DelPivot_2 = delP_2;
            this.KMPOvals.kPIret_out_2 = KPIr_o_2;
            this.KMPOvals.kPIhPeak_out_2 = KPIhP_o_2;
            this.KMPOvals.kPIhigh_2 = false;
            this.KMPOvals.kPIlow_2 = false;

            // kPIret_2 false leaves this pair without effect on the flags cleared just above.
            if (this.KMPOvals.kPIret_2 == true)
            {
                if (this.KMPOvals.kPIhPeak_2 == true)
                {
                    this.KMPOvals.kPIhigh_2 = true;
                }
                else if (this.KMPOvals.kPIhPeak_2 == false)
                {
                    this.KMPOvals.kPIlow_2 = true;
                }

            }
            // Second secondary pair is checked on its own and may add the other derived flag.
            if (this.KMPOvals.kPIret_out_2 == true)
            {
                if (this.KMPOvals.kPIhPeak_out_2 == true)
                {
                    this.KMPOvals.kPIhigh_2 = true;
                }
                else if (this.KMPOvals.kPIhPeak_out_2 == false)
                {
                    this.KMPOvals.kPIlow_2 = true;
                }

            }        
        }

        /// <summary>
        /// Builds a bar from prices, bar number and integer date, then puts every indicator group
        /// into its cleared state; Date2 stays at default(DateTime).
        /// </summary>
        public DataBar(float open, float high, float low, float close, int barNum, int date)
		{
			Open     	 = open;
			High      	 = high;
			Low        	 = low;
			Close      	 = close;
			BarNum       = barNum;
			// The integer date is stored as given; no conversion to Date2 happens here.
			Date        = date;
            
            /* KREV vals */
            trd3  = 0;
            // KREV group starts zeroed and unflagged, the same state KRev_CLEAR produces.
            atr3  = 0; 
            dtr3   = 0;
            KREVvalsSET = false;
            
            /* KSTOP vals */
            pO    = 0; 
            // Stop group starts as KStop_CLEAR leaves it.
            Strd3  = 0;
            Satr3  = 0; 
            Sdtr3  = 0;
            oscl   = false;
            KSTOPvalsSET = false;

            /* Pivot Vals */
            RisingFalling = 0;
            // Pivot group starts unflagged, so the first non-sub-indicator KPivot_SET on this bar
            // stores Inside and Outside.
            Inside = false;
            Outside = false;
            KPIVOTvalsSET = false;

            /* KPIvot vals */
            KPIret = false;
            // Pivot-return inputs and their derived high and low flags start false, so neither is
            // reported before KEES_vFX_SET runs.
            KPIhPeak = false;
            delPivot = false;
            KPIret_out = false;
            KPIhPeak_out = false;
            KPIhigh = false;
            KPIlow = false;
            lastHighPivot = 0;
            lastLowPivot  = 0;

            longCount = 0;
            shortCount = 0;
            lastFX = 0;

            KEESlongFLAG = 0;
            KEESshortFLAG = 0;

            lastLongBar = 0;
            lastShortBar = 0;

            TDF = 0;
            TDS = 0;

            permStoTDF = 0;
            permStoTDS = 0;
            
            RSIval = 0;
            
            // All three KEES flags start false, so TD and permStoTD values read as not computed
            // until their own setters run.
            KEES_vFXvalsSET = false;
            KEES_vFXvalsSET_TD = false;
            KEES_vFXvalsSET_permStoTD = false;


            // A new MOM_VALUES is created for KCDvals and then every field is set to zero or
            // false, together with a lowered KCDvalsSET.
            KCDvals = new MOM_VALUES();
            this.KCDvals.MatchingPeak = 0;
            this.KCDvals.LowBarNum = 0;
            this.KCDvals.HighBarNum = 0;
            this.KCDvals.SynthLowBarNum = 0;
            this.KCDvals.SynthHighBarNum = 0;
            this.KCDvals.HistoLBarNum = 0;
            this.KCDvals.HistoHBarNum = 0;
            this.KCDvals.DivThisBar = 0;
            this.KCDvals.kxpo = 0;
            this.KCDvals.kxkcd = 0;
            this.KCDvals.MinVal = 0;
            this.KCDvals.AbsKXKCD = 0;
            this.KCDvals.AbsKXPO = 0;
            this.KCDvals.kSDIup = 0;
            this.KCDvals.kSDIdown = 0;
            this.KCDvals.MaxVal = 0;
            this.KCDvals.LnClose = 0;
            this.KCDvals.StdDev9 = 0;
            this.KCDvals.kPIret = false;
            this.KCDvals.kPIhPeak = false;
            this.KCDvals.DelPivot = false;
            this.KCDvals.kPIret_out = false;
            this.KCDvals.kPIhPeak_out = false;
            this.KCDvals.kPIhigh = false;
            this.KCDvals.kPIlow = false;
            this.KCDvals.kPIret_2 = false;
            this.KCDvals.kPIhPeak_2 = false;
            this.KCDvals.DelPivot_2 = false;
            this.KCDvals.kPIret_out_2 = false;
            this.KCDvals.kPIhPeak_out_2 = false;
            this.KCDvals.kPIhigh_2 = false;
            this.KCDvals.kPIlow_2 = false;
            this.KCDvals.HasPO = false;
            this.KCDvalsSET = false;

            // KPOvals gets its own new record, zeroed field by field, with KPOvalsSET false.
            KPOvals = new MOM_VALUES();
            this.KPOvals.MatchingPeak = 0;
            this.KPOvals.LowBarNum = 0;
            this.KPOvals.HighBarNum = 0;
            this.KPOvals.SynthLowBarNum = 0;
            this.KPOvals.SynthHighBarNum = 0;
            this.KPOvals.HistoLBarNum = 0;
            this.KPOvals.HistoHBarNum = 0;
            this.KPOvals.DivThisBar = 0;
            this.KPOvals.kxpo = 0;
            this.KPOvals.kxkcd = 0;
            this.KPOvals.MinVal = 0;
            this.KPOvals.AbsKXKCD = 0;
            this.KPOvals.AbsKXPO = 0;
            this.KPOvals.kSDIup = 0;
            this.KPOvals.kSDIdown = 0;
            this.KPOvals.MaxVal = 0;
            this.KPOvals.LnClose = 0;
            this.KPOvals.StdDev9 = 0;
            this.KPOvals.kPIret = false;
            this.KPOvals.kPIhPeak = false;
            this.KPOvals.DelPivot = false;
            this.KPOvals.kPIret_out = false;
            this.KPOvals.kPIhPeak_out = false;
            this.KPOvals.kPIhigh = false;
            this.KPOvals.kPIlow = false;
            this.KPOvals.kPIret_2 = false;
            this.KPOvals.kPIhPeak_2 = false;
            this.KPOvals.DelPivot_2 = false;
            this.KPOvals.kPIret_out_2 = false;
            this.KPOvals.kPIhPeak_out_2 = false;
            this.KPOvals.kPIhigh_2 = false;
            this.KPOvals.kPIlow_2 = false;
            this.KPOvals.HasPO = false;
            this.KPOvalsSET = false;

            // KMCDvals is created and zeroed the same way, including its synthetic bar numbers.
            KMCDvals = new MOM_VALUES();
            this.KMCDvals.MatchingPeak = 0;
            this.KMCDvals.LowBarNum = 0;
            this.KMCDvals.HighBarNum = 0;
            this.KMCDvals.SynthLowBarNum = 0;
            this.KMCDvals.SynthHighBarNum = 0;
            this.KMCDvals.HistoLBarNum = 0;
            this.KMCDvals.HistoHBarNum = 0;
            this.KMCDvals.DivThisBar = 0;
            this.KMCDvals.kxpo = 0;
            this.KMCDvals.kxkcd = 0;
            this.KMCDvals.MinVal = 0;
            this.KMCDvals.AbsKXKCD = 0;
            this.KMCDvals.AbsKXPO = 0;
            this.KMCDvals.kSDIup = 0;
            this.KMCDvals.kSDIdown = 0;
            this.KMCDvals.MaxVal = 0;
            this.KMCDvals.LnClose = 0;
            this.KMCDvals.StdDev9 = 0;
            this.KMCDvals.kPIret = false;
            this.KMCDvals.kPIhPeak = false;
            this.KMCDvals.DelPivot = false;
            this.KMCDvals.kPIret_out = false;
            this.KMCDvals.kPIhPeak_out = false;
            this.KMCDvals.kPIhigh = false;
            this.KMCDvals.kPIlow = false;
            this.KMCDvals.kPIret_2 = false;
            this.KMCDvals.kPIhPeak_2 = false;
            this.KMCDvals.DelPivot_2 = false;
            this.KMCDvals.kPIret_out_2 = false;
            this.KMCDvals.kPIhPeak_out_2 = false;
            this.KMCDvals.kPIhigh_2 = false;
            this.KMCDvals.kPIlow_2 = false;
            this.KMCDvals.HasPO = false;
            this.KMCDvalsSET = false;

            // KMPOvals is created and zeroed the same way, with KMPOvalsSET false.
            KMPOvals = new MOM_VALUES();
            this.KMPOvals.MatchingPeak = 0;
            this.KMPOvals.LowBarNum = 0;
            this.KMPOvals.HighBarNum = 0;
            this.KMPOvals.SynthLowBarNum = 0;
            this.KMPOvals.SynthHighBarNum = 0;
            this.KMPOvals.HistoLBarNum = 0;
            this.KMPOvals.HistoHBarNum = 0;
            this.KMPOvals.DivThisBar = 0;
            this.KMPOvals.kxpo = 0;
            this.KMPOvals.kxkcd = 0;
            this.KMPOvals.MinVal = 0;
            this.KMPOvals.AbsKXKCD = 0;
            this.KMPOvals.AbsKXPO = 0;
            this.KMPOvals.kSDIup = 0;
            this.KMPOvals.kSDIdown = 0;
            this.KMPOvals.MaxVal = 0;
            this.KMPOvals.LnClose = 0;
            this.KMPOvals.StdDev9 = 0;
            this.KMPOvals.kPIret = false;
            this.KMPOvals.kPIhPeak = false;
            this.KMPOvals.DelPivot = false;
            this.KMPOvals.kPIret_out = false;
            this.KMPOvals.kPIhPeak_out = false;
            this.KMPOvals.kPIhigh = false;
            this.KMPOvals.kPIlow = false;
            this.KMPOvals.kPIret_2 = false;
            this.KMPOvals.kPIhPeak_2 = false;
            this.KMPOvals.DelPivot_2 = false;
            this.KMPOvals.kPIret_out_2 = false;
            this.KMPOvals.kPIhPeak_out_2 = false;
            this.KMPOvals.kPIhigh_2 = false;
            this.KMPOvals.kPIlow_2 = false;
            this.KMPOvals.HasPO = false;
            this.KMPOvalsSET = false;


            /* KEES vals */
            this.KPIret = false;
            // The KEES block zeros the v81 flags and the fields that no setter here writes, so
            // they start at 0 as well.
            this.KPIhPeak = false;
            this.delPivot = false;
            this.KPIret_out = false;
            this.KPIhPeak_out = false;
            this.KPIhigh = false;
            this.KPIlow = false;
            this.lastHighPivot = 0;
            this.lastLowPivot = 0;
            this.v81_Lenter = false;
            this.v81_Senter = false;
            this.longCount = 0;
            this.shortCount = 0;
            this.lastFX = 0;

            this.KEESlongFLAG = 0;
            this.KEESshortFLAG = 0;
            
            lastLongBar = 0;
            lastShortBar = 0;

            this.TDF = 0;
            this.TDS = 0;

            this.permStoTDF = 0;
            this.permStoTDS = 0;
            this.permStoTDS = 0;
            // The permStoAvg values are zeroed only by this constructor and the seven-argument
            // one.
            this.permStoAvgDF = 0;
            this.permStoAvgDS = 0;

            // KEES_ values start at 0; after construction nothing in this class changes them.
            this.KEES_lnClose = 0;
            this.KEES_stdDev9 = 0;
            this.KEES_KSDIup = 0;
            this.KEES_KSDIdown = 0;
            this.KEES_KXPO = 0;
            this.KEES_absKXKCD = 0;
            this.KEES_KXKCD = 0;
            this.KEES_absKXKCD = 0;
            this.KEES_maxVal = 0;
            this.KEES_stdDev9 = 0;

        }


        /// <summary>
        /// Same initialisation as the six-argument constructor, but also stores the DateTime value
        /// in Date2 alongside the integer date.
        /// </summary>
        public DataBar(float open, float high, float low, float close, int barNum, int date, DateTime date2)
        {
            Open = open;
            High = high;
            Low = low;
            Close = close;
            BarNum = barNum;
            Date = date;
            // Date2 is set only here; Date and Date2 are stored independently and are not checked
            // against each other.
            Date2 = date2;

            /* KREV vals */
            trd3 = 0;
            // From here on every group is cleared exactly as in the six-argument constructor.
            atr3 = 0;
            dtr3 = 0;
            KREVvalsSET = false;

            /* KSTOP vals */
            pO = 0;
            Strd3 = 0;
            Satr3 = 0;
            Sdtr3 = 0;
            oscl = false;
            KSTOPvalsSET = false;

            /* Pivot Vals */
            RisingFalling = 0;
            // Inside and Outside start false and unlocked, so the first main KPivot_SET will write
            // them.
            Inside = false;
            Outside = false;
            KPIVOTvalsSET = false;

            /* KPIvot vals */
            KPIret = false;
            KPIhPeak = false;
            delPivot = false;
            KPIret_out = false;
            KPIhPeak_out = false;
            KPIhigh = false;
            KPIlow = false;
            lastHighPivot = 0;
            lastLowPivot = 0;

            longCount = 0;
            shortCount = 0;
            lastFX = 0;

            KEESlongFLAG = 0;
            KEESshortFLAG = 0;

            lastLongBar = 0;
            lastShortBar = 0;

            TDF = 0;
            TDS = 0;

            permStoTDF = 0;
            permStoTDS = 0;

            RSIval = 0;

            // All three KEES flags start lowered.
            KEES_vFXvalsSET = false;
            KEES_vFXvalsSET_TD = false;
            KEES_vFXvalsSET_permStoTD = false;

            // Fresh KCDvals record, fully zeroed and unflagged.
            KCDvals = new MOM_VALUES();
            this.KCDvals.MatchingPeak = 0;
            this.KCDvals.LowBarNum = 0;
            this.KCDvals.HighBarNum = 0;
            this.KCDvals.SynthLowBarNum = 0;
            this.KCDvals.SynthHighBarNum = 0;
            this.KCDvals.HistoLBarNum = 0;
            this.KCDvals.HistoHBarNum = 0;
            this.KCDvals.DivThisBar = 0;
            this.KCDvals.kxpo = 0;
            this.KCDvals.kxkcd = 0;
            this.KCDvals.MinVal = 0;
            this.KCDvals.AbsKXKCD = 0;
            this.KCDvals.AbsKXPO = 0;
            this.KCDvals.kSDIup = 0;
            this.KCDvals.kSDIdown = 0;
            this.KCDvals.MaxVal = 0;
            this.KCDvals.LnClose = 0;
            this.KCDvals.StdDev9 = 0;
            this.KCDvals.kPIret = false;
            this.KCDvals.kPIhPeak = false;
            this.KCDvals.DelPivot = false;
            this.KCDvals.kPIret_out = false;
            this.KCDvals.kPIhPeak_out = false;
            this.KCDvals.kPIhigh = false;
            this.KCDvals.kPIlow = false;
            this.KCDvals.kPIret_2 = false;
            this.KCDvals.kPIhPeak_2 = false;
            this.KCDvals.DelPivot_2 = false;
            this.KCDvals.kPIret_out_2 = false;
            this.KCDvals.kPIhPeak_out_2 = false;
            this.KCDvals.kPIhigh_2 = false;
            this.KCDvals.kPIlow_2 = false;
            this.KCDvals.HasPO = false;
            this.KCDvalsSET = false;

            // Fresh KPOvals record, fully zeroed and unflagged.
            KPOvals = new MOM_VALUES();
            this.KPOvals.MatchingPeak = 0;
            this.KPOvals.LowBarNum = 0;
            this.KPOvals.HighBarNum = 0;
            this.KPOvals.SynthLowBarNum = 0;
            this.KPOvals.SynthHighBarNum = 0;
            this.KPOvals.HistoLBarNum = 0;
            this.KPOvals.HistoHBarNum = 0;
            this.KPOvals.DivThisBar = 0;
            this.KPOvals.kxpo = 0;
            this.KPOvals.kxkcd = 0;
            this.KPOvals.MinVal = 0;
            this.KPOvals.AbsKXKCD = 0;
            this.KPOvals.AbsKXPO = 0;
            this.KPOvals.kSDIup = 0;
            this.KPOvals.kSDIdown = 0;
            this.KPOvals.MaxVal = 0;
            this.KPOvals.LnClose = 0;
            this.KPOvals.StdDev9 = 0;
            this.KPOvals.kPIret = false;
            this.KPOvals.kPIhPeak = false;
            this.KPOvals.DelPivot = false;
            this.KPOvals.kPIret_out = false;
            this.KPOvals.kPIhPeak_out = false;
            this.KPOvals.kPIhigh = false;
            this.KPOvals.kPIlow = false;
            this.KPOvals.kPIret_2 = false;
            this.KPOvals.kPIhPeak_2 = false;
            this.KPOvals.DelPivot_2 = false;
            this.KPOvals.kPIret_out_2 = false;
            this.KPOvals.kPIhPeak_out_2 = false;
            this.KPOvals.kPIhigh_2 = false;
            this.KPOvals.kPIlow_2 = false;
            this.KPOvals.HasPO = false;
            this.KPOvalsSET = false;

            // Fresh KMCDvals record, fully zeroed and unflagged.
            KMCDvals = new MOM_VALUES();
            this.KMCDvals.MatchingPeak = 0;
            this.KMCDvals.LowBarNum = 0;
            this.KMCDvals.HighBarNum = 0;
            this.KMCDvals.SynthLowBarNum = 0;
            this.KMCDvals.SynthHighBarNum = 0;
            this.KMCDvals.HistoLBarNum = 0;
            this.KMCDvals.HistoHBarNum = 0;
            this.KMCDvals.DivThisBar = 0;
            this.KMCDvals.kxpo = 0;
            this.KMCDvals.kxkcd = 0;
            this.KMCDvals.MinVal = 0;
            this.KMCDvals.AbsKXKCD = 0;
            this.KMCDvals.AbsKXPO = 0;
            this.KMCDvals.kSDIup = 0;
            this.KMCDvals.kSDIdown = 0;
            this.KMCDvals.MaxVal = 0;
            this.KMCDvals.LnClose = 0;
            this.KMCDvals.StdDev9 = 0;
            this.KMCDvals.kPIret = false;
            this.KMCDvals.kPIhPeak = false;
            this.KMCDvals.DelPivot = false;
            this.KMCDvals.kPIret_out = false;
            this.KMCDvals.kPIhPeak_out = false;
            this.KMCDvals.kPIhigh = false;
            this.KMCDvals.kPIlow = false;
            this.KMCDvals.kPIret_2 = false;
            this.KMCDvals.kPIhPeak_2 = false;
            this.KMCDvals.DelPivot_2 = false;
            this.KMCDvals.kPIret_out_2 = false;
            this.KMCDvals.kPIhPeak_out_2 = false;
            this.KMCDvals.kPIhigh_2 = false;
            this.KMCDvals.kPIlow_2 = false;
            this.KMCDvals.HasPO = false;
            this.KMCDvalsSET = false;

            // Fresh KMPOvals record, fully zeroed and unflagged.
            KMPOvals = new MOM_VALUES();
            this.KMPOvals.MatchingPeak = 0;
            this.KMPOvals.LowBarNum = 0;
            this.KMPOvals.HighBarNum = 0;
            this.KMPOvals.SynthLowBarNum = 0;
            this.KMPOvals.SynthHighBarNum = 0;
            this.KMPOvals.HistoLBarNum = 0;
            this.KMPOvals.HistoHBarNum = 0;
            this.KMPOvals.DivThisBar = 0;
            this.KMPOvals.kxpo = 0;
            this.KMPOvals.kxkcd = 0;
            this.KMPOvals.MinVal = 0;
            this.KMPOvals.AbsKXKCD = 0;
            this.KMPOvals.AbsKXPO = 0;
            this.KMPOvals.kSDIup = 0;
            this.KMPOvals.kSDIdown = 0;
            this.KMPOvals.MaxVal = 0;
            this.KMPOvals.LnClose = 0;
            this.KMPOvals.StdDev9 = 0;
            this.KMPOvals.kPIret = false;
            this.KMPOvals.kPIhPeak = false;
            this.KMPOvals.DelPivot = false;
            this.KMPOvals.kPIret_out = false;
            this.KMPOvals.kPIhPeak_out = false;
            this.KMPOvals.kPIhigh = false;
            this.KMPOvals.kPIlow = false;
            this.KMPOvals.kPIret_2 = false;
            this.KMPOvals.kPIhPeak_2 = false;
            this.KMPOvals.DelPivot_2 = false;
            this.KMPOvals.kPIret_out_2 = false;
            this.KMPOvals.kPIhPeak_out_2 = false;
            this.KMPOvals.kPIhigh_2 = false;
            this.KMPOvals.kPIlow_2 = false;
            this.KMPOvals.HasPO = false;
            this.KMPOvalsSET = false;


            /* KEES vals */
            this.KPIret = false;
            // KEES block zeros the v81 flags, the permStoAvg values and the KEES_ values.
            this.KPIhPeak = false;
            this.delPivot = false;
            this.KPIret_out = false;
            this.KPIhPeak_out = false;
            this.KPIhigh = false;
            this.KPIlow = false;
            this.lastHighPivot = 0;
            this.lastLowPivot = 0;
            this.v81_Lenter = false;
            this.v81_Senter = false;
            this.longCount = 0;
            this.shortCount = 0;
            this.lastFX = 0;

            this.KEESlongFLAG = 0;
            this.KEESshortFLAG = 0;

            lastLongBar = 0;
            lastShortBar = 0;

            this.TDF = 0;
            this.TDS = 0;

            this.permStoTDF = 0;
            this.permStoTDS = 0;
            this.permStoTDS = 0;
            this.permStoAvgDF = 0;
            this.permStoAvgDS = 0;

            this.KEES_lnClose = 0;
            this.KEES_stdDev9 = 0;
            this.KEES_KSDIup = 0;
            this.KEES_KSDIdown = 0;
            this.KEES_KXPO = 0;
            this.KEES_absKXKCD = 0;
            this.KEES_KXKCD = 0;
            this.KEES_absKXKCD = 0;
            this.KEES_maxVal = 0;
            this.KEES_stdDev9 = 0;

        }





        /// <summary>
        /// Builds a bar without any date: Date is forced to 0 and Date2 keeps default(DateTime).
        /// The groups are cleared as in the other constructors; fields it does not assign, such as
        /// v81_Lenter, permStoAvgDF and the KEES_ values, start at their C# defaults of false or 0.
        /// </summary>
        public DataBar(float open, float high, float low, float close, int barNum )
        {
            Open = open;
            High = high;
            Low = low;
            Close = close;
            BarNum = barNum;
            // A Date of 0 is how a bar from this constructor can be told apart from one given a
            // real integer date.
            Date = 0;

            /* KREV vals */
            trd3 = 0;
            atr3 = 0;
            dtr3 = 0;
            // KREV group cleared, matching KRev_CLEAR.
            KREVvalsSET = false;

            /* KSTOP vals */
            pO = 0;
            Strd3 = 0;
            Satr3 = 0;
            Sdtr3 = 0;
            oscl = false;
            // Stop group cleared, matching KStop_CLEAR.
            KSTOPvalsSET = false;

            /* Pivot Vals */
            RisingFalling = 0;
            Inside = false;
            Outside = false;
            // Pivot group cleared and unlocked for the first main KPivot_SET.
            KPIVOTvalsSET = false;

            /* KPIvot vals */
            KPIret = false;
            KPIhPeak = false;
            delPivot = false;
            KPIret_out = false;
            KPIhPeak_out = false;
            KPIhigh = false;
            KPIlow = false;
            lastHighPivot = 0;
            lastLowPivot = 0;


            longCount = 0;
            shortCount = 0;
            lastFX = 0;

            KEESlongFLAG = 0;
            KEESshortFLAG = 0;

            lastLongBar = 0;
            lastShortBar = 0;

            TDF = 0;
            TDS = 0;

            permStoTDF = 0;
            permStoTDS = 0;

            RSIval = 0;

            // All three KEES flags start false here too.
            KEES_vFXvalsSET = false;
            KEES_vFXvalsSET_TD = false;
            KEES_vFXvalsSET_permStoTD = false;

            // New KCDvals record, every field zeroed and KCDvalsSET false.
            KCDvals = new MOM_VALUES();
            this.KCDvals.MatchingPeak = 0;
            this.KCDvals.LowBarNum = 0;
            this.KCDvals.HighBarNum = 0;
            this.KCDvals.SynthLowBarNum = 0;
            this.KCDvals.SynthHighBarNum = 0;
            this.KCDvals.HistoLBarNum = 0;
            this.KCDvals.HistoHBarNum = 0;
            this.KCDvals.DivThisBar = 0;
            this.KCDvals.kxpo = 0;
            this.KCDvals.kxkcd = 0;
            this.KCDvals.MinVal = 0;
            this.KCDvals.AbsKXKCD = 0;
            this.KCDvals.AbsKXPO = 0;
            this.KCDvals.kSDIup = 0;
            this.KCDvals.kSDIdown = 0;
            this.KCDvals.MaxVal = 0;
            this.KCDvals.LnClose = 0;
            this.KCDvals.StdDev9 = 0;
            this.KCDvals.kPIret = false;
            this.KCDvals.kPIhPeak = false;
            this.KCDvals.DelPivot = false;
            this.KCDvals.kPIret_out = false;
            this.KCDvals.kPIhPeak_out = false;
            this.KCDvals.kPIhigh = false;
            this.KCDvals.kPIlow = false;
            this.KCDvals.kPIret_2 = false;
            this.KCDvals.kPIhPeak_2 = false;
            this.KCDvals.DelPivot_2 = false;
            this.KCDvals.kPIret_out_2 = false;
            this.KCDvals.kPIhPeak_out_2 = false;
            this.KCDvals.kPIhigh_2 = false;
            this.KCDvals.kPIlow_2 = false;
            this.KCDvals.HasPO = false;
            this.KCDvalsSET = false;

            // New KPOvals record, every field zeroed and KPOvalsSET false.
            KPOvals = new MOM_VALUES();
            this.KPOvals.MatchingPeak = 0;
            this.KPOvals.LowBarNum = 0;
            this.KPOvals.HighBarNum = 0;
            this.KPOvals.SynthLowBarNum = 0;
            this.KPOvals.SynthHighBarNum = 0;
            this.KPOvals.HistoLBarNum = 0;
            this.KPOvals.HistoHBarNum = 0;
            this.KPOvals.DivThisBar = 0;
            this.KPOvals.kxpo = 0;
            this.KPOvals.kxkcd = 0;
            this.KPOvals.MinVal = 0;
            this.KPOvals.AbsKXKCD = 0;
            this.KPOvals.AbsKXPO = 0;
            this.KPOvals.kSDIup = 0;
            this.KPOvals.kSDIdown = 0;
            this.KPOvals.MaxVal = 0;
            this.KPOvals.LnClose = 0;
            this.KPOvals.StdDev9 = 0;
            this.KPOvals.kPIret = false;
            this.KPOvals.kPIhPeak = false;
            this.KPOvals.DelPivot = false;
            this.KPOvals.kPIret_out = false;
            this.KPOvals.kPIhPeak_out = false;
            this.KPOvals.kPIhigh = false;
            this.KPOvals.kPIlow = false;
            this.KPOvals.kPIret_2 = false;
            this.KPOvals.kPIhPeak_2 = false;
            this.KPOvals.DelPivot_2 = false;
            this.KPOvals.kPIret_out_2 = false;
            this.KPOvals.kPIhPeak_out_2 = false;
            this.KPOvals.kPIhigh_2 = false;
            this.KPOvals.kPIlow_2 = false;
            this.KPOvals.HasPO = false;
            this.KPOvalsSET = false;

            // New KMCDvals record, every field zeroed and KMCDvalsSET false.
            KMCDvals = new MOM_VALUES();
            this.KMCDvals.MatchingPeak = 0;
            this.KMCDvals.LowBarNum = 0;
            this.KMCDvals.HighBarNum = 0;
            this.KMCDvals.SynthLowBarNum = 0;
            this.KMCDvals.SynthHighBarNum = 0;
            this.KMCDvals.HistoLBarNum = 0;
            this.KMCDvals.HistoHBarNum = 0;
            this.KMCDvals.DivThisBar = 0;
            this.KMCDvals.kxpo = 0;
            this.KMCDvals.kxkcd = 0;
            this.KMCDvals.MinVal = 0;
            this.KMCDvals.AbsKXKCD = 0;
            this.KMCDvals.AbsKXPO = 0;
            this.KMCDvals.kSDIup = 0;
            this.KMCDvals.kSDIdown = 0;
            this.KMCDvals.MaxVal = 0;
            this.KMCDvals.LnClose = 0;
            this.KMCDvals.StdDev9 = 0;
            this.KMCDvals.kPIret = false;
            this.KMCDvals.kPIhPeak = false;
            this.KMCDvals.DelPivot = false;
            this.KMCDvals.kPIret_out = false;
            this.KMCDvals.kPIhPeak_out = false;
            this.KMCDvals.kPIhigh = false;
            this.KMCDvals.kPIlow = false;
            this.KMCDvals.kPIret_2 = false;
            this.KMCDvals.kPIhPeak_2 = false;
            this.KMCDvals.DelPivot_2 = false;
            this.KMCDvals.kPIret_out_2 = false;
            this.KMCDvals.kPIhPeak_out_2 = false;
            this.KMCDvals.kPIhigh_2 = false;
            this.KMCDvals.kPIlow_2 = false;
            this.KMCDvals.HasPO = false;
            this.KMCDvalsSET = false;

            // New KMPOvals record, every field zeroed and KMPOvalsSET false.
            KMPOvals = new MOM_VALUES();
            this.KMPOvals.MatchingPeak = 0;
            this.KMPOvals.LowBarNum = 0;
            this.KMPOvals.HighBarNum = 0;
            this.KMPOvals.SynthLowBarNum = 0;
            this.KMPOvals.SynthHighBarNum = 0;
            this.KMPOvals.HistoLBarNum = 0;
            this.KMPOvals.HistoHBarNum = 0;
            this.KMPOvals.DivThisBar = 0;
            this.KMPOvals.kxpo = 0;
            this.KMPOvals.kxkcd = 0;
            this.KMPOvals.MinVal = 0;
            this.KMPOvals.AbsKXKCD = 0;
            this.KMPOvals.AbsKXPO = 0;
            this.KMPOvals.kSDIup = 0;
            this.KMPOvals.kSDIdown = 0;
            this.KMPOvals.MaxVal = 0;
            this.KMPOvals.LnClose = 0;
            this.KMPOvals.StdDev9 = 0;
            this.KMPOvals.kPIret = false;
            this.KMPOvals.kPIhPeak = false;
            this.KMPOvals.DelPivot = false;
            this.KMPOvals.kPIret_out = false;
            this.KMPOvals.kPIhPeak_out = false;
            this.KMPOvals.kPIhigh = false;
            this.KMPOvals.kPIlow = false;
            this.KMPOvals.kPIret_2 = false;
            this.KMPOvals.kPIhPeak_2 = false;
            this.KMPOvals.DelPivot_2 = false;
            this.KMPOvals.kPIret_out_2 = false;
            this.KMPOvals.kPIhPeak_out_2 = false;
            this.KMPOvals.kPIhigh_2 = false;
            this.KMPOvals.kPIlow_2 = false;
            this.KMPOvals.HasPO = false;
            this.KMPOvalsSET = false;

        }

		~DataBar()
		{
		}
	}
}
