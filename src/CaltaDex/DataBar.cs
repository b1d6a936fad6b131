/*
 * Holds one price bar (open, high, low, close, a bar number and a date) together with the values
 * that several indicator groups have computed for that bar. Each group follows the same pattern. A
 * SET method copies the caller's results into the bar and raises the group's flag. A CLEAR method
 * zeroes the same members and lowers the flag, so callers can test the flag to see whether a bar
 * already holds results. Four MOM_VALUES slots share one layout, and their SET methods also work
 * out high and low pivot flags from paired return and peak booleans. The constructors start every
 * group at zero or false, so readers see defined values before any SET call.
 */
using System;

namespace CaltaDex
{
 /// <summary>
 /// All state lives in public fields, so other classes can read and write them directly. The SET
 /// and CLEAR methods only bundle writes to these same fields and keep each group's flag in step
 /// with its values.
 /// </summary>
 internal class DataBar
 {
  /// <summary>
  /// Prices are stored as float, while the ratio fields further down are double, so values that
  /// cross between them change precision.
  /// </summary>
  public float  Open;
  public float  High;
  public float  Low;
  public float  Close;
  /// <summary>
  /// The five-argument constructor sets this to 0, so 0 here means that no integer date was
  /// supplied.
  /// </summary>
  public int    Date;
  /// <summary>
  /// Only the seven-argument constructor assigns this. Bars built with the other constructors keep
  /// default(DateTime).
  /// </summary>
  public DateTime  Date2;
  /// <summary>
  /// The caller supplies this number, and nothing in this class checks or orders it.
  /// </summary>
  public int    BarNum;

  /// <summary>
  /// No method in this class writes these double fields. They stay at the C# default of 0.0 until
  /// other code assigns them.
  /// </summary>
  public double KaosRatioTR;
  public double KaosRatioATR;
  public double KaosRatioStdDTR;
  public double xAvgAvgDTR;
  public double xAvgStdDevDTR;
  public double KaosRatio;
  public double AvgKaosRatio;
  public double AvgAvgKaosRatio;
  public double xAvgAvgAvgKaosRatio;

  /// <summary>
  /// Overwrites all three values on every call and raises KREVvalsSET, with no range or sign check,
  /// so a second call simply replaces the first.
  /// </summary>
  public void KRev_SET(float trd, float atr, float dtr)
  {
   trd3 = trd;
   atr3 = atr;
   dtr3 = dtr;
   KREVvalsSET = true;
  }
  /// <summary>
  /// Puts the group back in its constructor state: all three values are zero and the flag is false.
  /// </summary>
  public void KRev_CLEAR()
  {
   trd3 = 0f;
   atr3 = 0f;
   dtr3 = 0f;
   KREVvalsSET = false;
  }
  /// <summary>
  /// KPivot_SET has a parameter that is also named RF and shadows this field, so that method writes
  /// RisingFalling and never this field. No member shown here writes RF or peakCode, so both stay 0
  /// unless other code assigns them.
  /// </summary>
  public int RF;       //rising/falling
  public int peakCode;       //rising/falling
  /// <summary>
  /// No method in this class sets HighPeak, LowPeak or HighFirst. They start false by C# default
  /// and change only by direct assignment from other code.
  /// </summary>
  public bool HighPeak;      // whether the peak is a local high or low
  public bool LowPeak;      // whether the peak is a local high or low
  public bool HighFirst;     // used for intrabar Inside/Outside pivot decision making 

  /// <summary>
  /// These values are written only by KRev_SET, KRev_CLEAR and the constructors. KREVvalsSET tells
  /// a reader whether the three floats came from a SET call or are still the zero defaults.
  /// </summary>
  public float trd3;     // used by KRevBars
  public float atr3;     // used by KRevBars
  public float dtr3;     // used by KRevBars
  public bool KREVvalsSET;     // used by KRevBars

  /// <summary>
  /// This group is written only by KStop_SET, KStop_CLEAR and the constructors. KSTOPvalsSET
  /// becomes true on SET and false on CLEAR.
  /// </summary>
  public float pO;     // used by KStopBars
  public float Strd3;     // used by KStopBars
  public float Satr3;     // used by KStopBars
  public float Sdtr3;     // used by KStopBars
  public bool oscl;     // used by KStopBars
  public bool KSTOPvalsSET;     // used by KStopBars

  /// <summary>
  /// RisingFalling is replaced on every KPivot_SET call. Inside and Outside are written only while
  /// KPIVOTvalsSET is still false.
  /// </summary>
  public int RisingFalling;      // used by KPivotBars
  public bool Inside, Outside;     // used by KPivotBars
  public bool KPIVOTvalsSET;    // used by KPivotBars

  /// <summary>
  /// Copies the five stop values in one step and raises KSTOPvalsSET. A later call overwrites
  /// everything, including the oscl boolean.
  /// </summary>
  public void KStop_SET(float p, float Strd, float Satr, float Sdtr, bool os)
  {
   pO = p;
   Strd3 = Strd;
   Satr3 = Satr;
   Sdtr3 = Sdtr;
   oscl = os;
   KSTOPvalsSET = true;
  } 

  /// <summary>
  /// Resets each value KStop_SET writes back to zero or false, so the bar looks as if the group was
  /// never computed.
  /// </summary>
  public void KStop_CLEAR()
  {
   pO = 0f;
   Strd3 = 0f;
   Satr3 = 0f;
   Sdtr3 = 0f;
   oscl = false;
   KSTOPvalsSET = false;
  }  

  /// <summary>
  /// RisingFalling is replaced on every call. Inside and Outside are written only until the first
  /// call with isSubIndicator false, which latches KPIVOTvalsSET. For example, KPivot_SET(1, true,
  /// false, false) stores Inside true and latches. A following KPivot_SET(-1, false, true, false)
  /// changes RisingFalling to -1 but leaves Inside true and Outside false.
  /// </summary>
  public void KPivot_SET(int RF, bool inside, bool outside, bool isSubIndicator)
  {
   RisingFalling = RF;
   // Once the latch is set, this guard keeps the first recorded Inside and Outside answer for the
   // bar, even when later calls report a different one.
   if (!KPIVOTvalsSET) {
    Inside = inside;
    Outside = outside;
   }
   // Calls with isSubIndicator true write their values but leave the latch open, so a later call
   // can still replace Inside and Outside.
   if (!isSubIndicator)
    KPIVOTvalsSET = true;
  } 

  /// <summary>
  /// Clears RisingFalling, Inside, Outside and the latch together. After it runs, the next
  /// KPivot_SET call can write Inside and Outside again.
  /// </summary>
  private void KPivot_CLEAR()
  {
   RisingFalling = 0;
   Inside = false;
   Outside = false;
   KPIVOTvalsSET = false;
  }  
            
  /// <summary>
  /// KEES_vFX_SET fills these raw pivot inputs. KPIhigh and KPIlow below are worked out from them
  /// rather than passed in.
  /// </summary>
  public bool KPIret, KPIhPeak, delPivot;     // used by KPivotBars
  public bool KPIret_out, KPIhPeak_out;     // Further added 9/18/2011  
  /// <summary>
  /// Both flags are recomputed on every KEES_vFX_SET call and can both be true at once, as the
  /// comment in that method traces.
  /// </summary>
  public bool KPIhigh, KPIlow;     // used by entire KEE System
  public float lastHighPivot;     // used by KEE System
  public float lastLowPivot;     // used by KEE System
  /// <summary>
  /// KEES_vFX_SET and KEES_vFX_SET_81 write these two entry booleans. Whichever of the two runs
  /// last decides their values.
  /// </summary>
  public bool v81_Lenter, v81_Senter;     // used by KEE System

  /// <summary>
  /// KEES_vFX_SET overwrites these counters and bar numbers as a block from its arguments.
  /// </summary>
  public int longCount, shortCount;    // used by KPivotBars
  public int lastFX;       // used by KPivotBars
  public int KEESlongFLAG;     // used by KEE System
  public int KEESshortFLAG;    // used by KEE System
  public int lastLongBar;     // used by KEE System
  public int lastShortBar;    // used by KEE System
  /// <summary>
  /// TDF and TDS are written through KEES_vFX_SET_TD. permStoTDF and permStoTDS are written through
  /// KEES_vFX_SET_permStoTD. stoKTM, permKTM and the two permStoAvg fields have no setter here and
  /// change only by direct assignment.
  /// </summary>
  public float TDF;       // used by KPivotBars
  public float TDS;       // used by KPivotBars
  public float stoKTM;     // used by KPivotBars
  public float permKTM;     // used by KPivotBars
  public float permStoTDF;     // used by KPivotBars
  public float permStoTDS;     // used by KPivotBars
  public float permStoAvgDF;     // used by KPivotBars
  public float permStoAvgDS;     // used by KPivotBars

  /// <summary>
  /// No method here writes these KEES floats except the constructors, which zero them. Other code
  /// stores the values directly.
  /// </summary>
  public float KEES_lnClose;     // used by KEE System
  public float KEES_stdDev9;     // used by KEE System
  public float KEES_KSDIup;     // used by KEE System
  public float KEES_KSDIdown;     // used by KEE System
  public float KEES_KXPO;     // used by KEE System
  public float KEES_absKXKCD;     // used by KEE System
  public float KEES_KXKCD;     // used by KEE System
  public float KEES_maxVal;     // used by KEE System
  /// <summary>
  /// KEES_vFX_SET resets this to zero, so any RSI value must be stored after that call or it is
  /// lost.
  /// </summary>
  public float RSIval;     // used by KEE System
  /// <summary>
  /// There are three separate flags, one for the main vFX block, one for the TD pair and one for
  /// the permStoTD pair. Each flag is raised only by its own SET method, and all three are lowered
  /// together by KEES_vFX_CLEAR.
  /// </summary>
  public bool KEES_vFXvalsSET;     // used by KPivotBars
  public bool KEES_vFXvalsSET_TD;     // used by KPivotBars
  public bool KEES_vFXvalsSET_permStoTD;     // used by KPivotBars

  /// <summary>
  /// Stores the pivot inputs, the last pivot prices, the entry booleans and the counters. It then
  /// works out KPIhigh and KPIlow and resets the long and short flags and RSIval. It does not touch
  /// the TD or permStoTD pairs or their flags, so those survive a repeated call.
  /// </summary>
  public void KEES_vFX_SET(bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o, float lastHP, float lastLP,         // used by KPivotBars
                       bool l81, bool s81, int lFX, int lLb, int lSb, int lc, int sc)                                      // used by KPivotBars
  {
   KPIret = KPIr;
   KPIhPeak = KPIhP;
   delPivot = delP;
   KPIret_out = KPIr_o;
   KPIhPeak_out = KPIhP_o;
   lastHighPivot = lastHP;
   lastLowPivot = lastLP;
   v81_Lenter = l81;
   v81_Senter = s81;
   lastFX = lFX;
   lastLongBar = lLb;
   lastShortBar = lSb;
   longCount = lc;
   shortCount = sc;

   // Both flags start false. A set KPIret makes KPIhigh true when KPIhPeak is true and KPIlow true
   // otherwise, and the _out pair is handled the same way. For example, KPIret true with KPIhPeak
   // true, plus KPIret_out true with KPIhPeak_out false, leaves both KPIhigh and KPIlow true. The
   // else-if test on the negated peak always holds when reached, so it acts as a plain else.
   KPIhigh = false;
   KPIlow = false;
   if (KPIret) {
    if (KPIhPeak) KPIhigh = true;
    else if (!KPIhPeak) KPIlow = true;
   }
   if (KPIret_out) {
    if (KPIhPeak_out) KPIhigh = true;
    else if (!KPIhPeak_out) KPIlow = true;
   }

   // These flags are zeroed on every SET, so any long or short flag that other code assigns for
   // this bar has to be written after this call.
   KEESlongFLAG = 0;
   KEESshortFLAG = 0;
   RSIval = 0.0f;
   KEES_vFXvalsSET = true;
  }

  /// <summary>
  /// Clears the main vFX block and also the TD and permStoTD pairs with their flags, so a single
  /// call leaves all three sub-groups unset.
  /// </summary>
  public void KEES_vFX_CLEAR()
  {
   KPIret = false;
   KPIhPeak = false;
   delPivot = false;
   KPIret_out = false;
   KPIhPeak_out = false;
   lastHighPivot = 0f;
   lastLowPivot = 0f;
   lastFX = 0;
   lastLongBar = 0;
   lastShortBar = 0;
   longCount = 0;
   shortCount = 0;
   KPIhigh = false;
   KPIlow = false;
   KEESlongFLAG = 0;
   KEESshortFLAG = 0;
   RSIval = 0.0f;
   KEES_vFXvalsSET = false;

   TDF = 0f;
   TDS = 0f;
   KEES_vFXvalsSET_TD = false;

   permStoTDF = 0f;
   permStoTDS = 0f;
   KEES_vFXvalsSET_permStoTD = false;
  }

  /// <summary>
  /// Raises only the TD flag, independent of whether KEES_vFX_SET has run for this bar.
  /// </summary>
  public void KEES_vFX_SET_TD(float tdf, float tds)
  {
   TDF = tdf;
   TDS = tds;
   KEES_vFXvalsSET_TD = true;
  }

  /// <summary>
  /// Like the TD setter, this raises only its own flag and leaves the rest of the vFX block alone.
  /// </summary>
  public void KEES_vFX_SET_permStoTD(float pstdf, float pstds)
  {
   permStoTDF = pstdf;
   permStoTDS = pstds;
   KEES_vFXvalsSET_permStoTD = true;
  }

  /// <summary>
  /// Replaces just the two entry booleans and raises no flag. A later KEES_vFX_SET call overwrites
  /// them again with its own l81 and s81 arguments.
  /// </summary>
  public void KEES_vFX_SET_81(bool Lenter, bool Senter)
  {
   v81_Lenter = Lenter;
   v81_Senter = Senter;
  }

  /// <summary>
  /// There are four momentum slots, each with its own flag. The KCD and KMCD setters store kxkcd
  /// and AbsKXKCD and zero MinVal and AbsKXPO. The KPO and KMPO setters store MinVal and AbsKXPO
  /// and zero kxkcd and AbsKXKCD.
  /// </summary>
  public MOM_VALUES KCDvals;
  public bool KCDvalsSET;
  public MOM_VALUES KPOvals;
  public bool KPOvalsSET;

  public MOM_VALUES KMCDvals;
  public bool KMCDvalsSET;
  public MOM_VALUES KMPOvals;
  public bool KMPOvalsSET;

  /// <summary>
  /// Copies the caller's values into KCDvals, works out kPIhigh and kPIlow, wipes the whole second
  /// pivot set and HasPO, and then raises KCDvalsSET. Because of that wipe, KCD_setKPIvals_2 has to
  /// be called after this method, or its values are lost.
  /// </summary>
  public void KCD_SET(float KSDIup, float KSDIdown, float KXPO, float KXKCD, float absKXKCD, float maxVal, int matchingPeak, 
                      int lowBarNum, int highBarNum, int histoLBarNum, int histoHBarNUM,
                      float lnClose, float stdDev9, 
                      bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o, int divTB)
  {
   KCDvals.MatchingPeak = matchingPeak;
   KCDvals.LowBarNum = lowBarNum;
   KCDvals.HighBarNum = highBarNum;
   // This setter takes no synthetic bar numbers and always stores 0 for both. KMCD_SET is the
   // variant that accepts them.
   KCDvals.SynthLowBarNum = 0;
   KCDvals.SynthHighBarNum = 0;
   KCDvals.HistoLBarNum = histoLBarNum;
   KCDvals.HistoHBarNum = histoHBarNUM;
   KCDvals.DivThisBar = divTB;
   KCDvals.kxpo = KXPO;
   KCDvals.kxkcd = KXKCD;
   // MinVal and AbsKXPO belong to the PO-style slots, so this setter zeroes them rather than keep
   // whatever an earlier call left.
   KCDvals.MinVal = 0f;
   KCDvals.AbsKXKCD = absKXKCD;
   KCDvals.AbsKXPO = 0f;
   KCDvals.kSDIup = KSDIup;
   KCDvals.kSDIdown = KSDIdown;
   KCDvals.MaxVal = maxVal;
   KCDvals.LnClose = lnClose;
   KCDvals.StdDev9 = stdDev9;
   KCDvals.kPIret = KPIr;
   KCDvals.kPIhPeak = KPIhP;
   KCDvals.DelPivot = delP;
   KCDvals.kPIret_out = KPIr_o;
   KCDvals.kPIhPeak_out = KPIhP_o;

   // This is the same derivation as in KEES_vFX_SET. Each pair whose return flag is set marks high
   // or low according to its peak flag, and both results can end up true.
   KCDvals.kPIhigh = false;
   KCDvals.kPIlow = false;
   if (KCDvals.kPIret) {
    if (KCDvals.kPIhPeak) KCDvals.kPIhigh = true;
    else if (!KCDvals.kPIhPeak) KCDvals.kPIlow = true;
   }
   if (KCDvals.kPIret_out) {
    if (KCDvals.kPIhPeak_out) KCDvals.kPIhigh = true;
    else if (!KCDvals.kPIhPeak_out) KCDvals.kPIlow = true;
   }

   // Clears every _2 field, so a fresh SET never keeps a second pivot set from an earlier
   // computation.
   KCDvals.kPIret_2 = false;
   KCDvals.kPIhPeak_2 = false;
   KCDvals.DelPivot_2 = false;
   KCDvals.kPIret_out_2 = false;
   KCDvals.kPIhPeak_out_2 = false;
   KCDvals.kPIhigh_2 = false;
   KCDvals.kPIlow_2 = false;
   // No method in this class sets HasPO to true. Other code has to assign it directly, and after
   // this SET, which resets it.
   KCDvals.HasPO = false;
   KCDvalsSET = true;
  } 
  /// <summary>
  /// Returns every KCDvals member that KCD_SET writes to zero or false and lowers KCDvalsSET.
  /// </summary>
  public void KCD_CLEAR()
  {
   KCDvals.MatchingPeak = 0;
   KCDvals.LowBarNum = 0;
   KCDvals.HighBarNum = 0;
   KCDvals.SynthLowBarNum = 0;
   KCDvals.SynthHighBarNum = 0;
   KCDvals.HistoLBarNum = 0;
   KCDvals.HistoHBarNum = 0;
   KCDvals.DivThisBar = 0;
   KCDvals.kxpo = 0f;
   KCDvals.kxkcd = 0f;
   KCDvals.MinVal = 0f;
   KCDvals.AbsKXKCD = 0f;
   KCDvals.AbsKXPO = 0f;
   KCDvals.kSDIup = 0f;
   KCDvals.kSDIdown = 0f;
   KCDvals.MaxVal = 0f;
   KCDvals.LnClose = 0f;
   KCDvals.StdDev9 = 0f;
   KCDvals.kPIret = false;
   KCDvals.kPIhPeak = false;
   KCDvals.DelPivot = false;
   KCDvals.kPIret_out = false;
   KCDvals.kPIhPeak_out = false;
   KCDvals.kPIhigh = false;
   KCDvals.kPIlow = false;
   KCDvals.kPIret_2 = false;
   KCDvals.kPIhPeak_2 = false;
   KCDvals.DelPivot_2 = false;
   KCDvals.kPIret_out_2 = false;
   KCDvals.kPIhPeak_out_2 = false;
   KCDvals.kPIhigh_2 = false;
   KCDvals.kPIlow_2 = false;
   KCDvals.HasPO = false;
   KCDvalsSET = false;
  }

  /// <summary>
  /// Fills the second pivot set with the same high and low derivation as the first set. It neither
  /// checks nor changes KCDvalsSET.
  /// </summary>
  public void KCD_setKPIvals_2(bool KPIr_2, bool KPIhP_2, bool delP_2, bool KPIr_o_2, bool KPIhP_o_2)
  {
   KCDvals.kPIret_2 = KPIr_2;
   KCDvals.kPIhPeak_2 = KPIhP_2;
   KCDvals.DelPivot_2 = delP_2;
   KCDvals.kPIret_out_2 = KPIr_o_2;
   KCDvals.kPIhPeak_out_2 = KPIhP_o_2;

   KCDvals.kPIhigh_2 = false;
   KCDvals.kPIlow_2 = false;
   if (KCDvals.kPIret_2) {
    if (KCDvals.kPIhPeak_2) KCDvals.kPIhigh_2 = true;
    else if (!KCDvals.kPIhPeak_2) KCDvals.kPIlow_2 = true;
   }
   if (KCDvals.kPIret_out_2) {
    if (KCDvals.kPIhPeak_out_2) KCDvals.kPIhigh_2 = true;
    else if (!KCDvals.kPIhPeak_out_2) KCDvals.kPIlow_2 = true;
   }
  }


  /// <summary>
  /// Mirrors KCD_SET for the PO-style slot. It takes minVal and absKXPO, stores 0 in kxkcd and
  /// AbsKXKCD, works out the first pivot set, wipes the second set and raises KPOvalsSET.
  /// </summary>
  public void KPO_SET(float KSDIup, float KSDIdown, float KXPO, float minVal, float absKXPO, float maxVal, int matchingPeak, 
                      int lowBarNum, int highBarNum, int histoLBarNum, int histoHBarNUM,
                      float lnClose, float stdDev9,
                      bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o, int divTB)
  {
   KPOvals.MatchingPeak = matchingPeak;
   KPOvals.LowBarNum = lowBarNum;
   KPOvals.HighBarNum = highBarNum;
   // This setter also has no synthetic bar numbers and stores 0 for both.
   KPOvals.SynthLowBarNum = 0;
   KPOvals.SynthHighBarNum = 0;
   KPOvals.HistoLBarNum = histoLBarNum;
   KPOvals.HistoHBarNum = histoHBarNUM;
   KPOvals.DivThisBar = divTB;
   KPOvals.kxpo = KXPO;
   KPOvals.kxkcd = 0f;
   KPOvals.MinVal = minVal;
   KPOvals.AbsKXKCD = 0f;
   KPOvals.AbsKXPO = absKXPO;
   KPOvals.kSDIup = KSDIup;
   KPOvals.kSDIdown = KSDIdown;
   KPOvals.MaxVal = maxVal;
   KPOvals.LnClose = lnClose;
   KPOvals.StdDev9 = stdDev9;
   KPOvals.kPIret = KPIr;
   KPOvals.kPIhPeak = KPIhP;
   KPOvals.DelPivot = delP;
   KPOvals.kPIret_out = KPIr_o;
   KPOvals.kPIhPeak_out = KPIhP_o;

   // The same rule works out kPIhigh and kPIlow from the two return and peak pairs.
   KPOvals.kPIhigh = false;
   KPOvals.kPIlow = false;
   if (KPOvals.kPIret) {
    if (KPOvals.kPIhPeak) KPOvals.kPIhigh = true;
    else if (!KPOvals.kPIhPeak) KPOvals.kPIlow = true;
   }
   if (KPOvals.kPIret_out) {
    if (KPOvals.kPIhPeak_out) KPOvals.kPIhigh = true;
    else if (!KPOvals.kPIhPeak_out) KPOvals.kPIlow = true;
   }

   // The second pivot set is cleared here, so KPO_setKPIvals_2 must follow this call, not come
   // before it.
   KPOvals.kPIret_2 = false;
   KPOvals.kPIhPeak_2 = false;
   KPOvals.DelPivot_2 = false;
   KPOvals.kPIret_out_2 = false;
   KPOvals.kPIhPeak_out_2 = false;
   KPOvals.kPIhigh_2 = false;
   KPOvals.kPIlow_2 = false;
   KPOvalsSET = true;
  } 

  /// <summary>
  /// Zeroes each KPOvals member and lowers KPOvalsSET, leaving the slot as the constructors left
  /// it.
  /// </summary>
  public void KPO_CLEAR()
  {
   KPOvals.MatchingPeak = 0;
   KPOvals.LowBarNum = 0;
   KPOvals.HighBarNum = 0;
   KPOvals.SynthLowBarNum = 0;
   KPOvals.SynthHighBarNum = 0;
   KPOvals.HistoLBarNum = 0;
   KPOvals.HistoHBarNum = 0;
   KPOvals.DivThisBar = 0;
   KPOvals.kxpo = 0f;
   KPOvals.kxkcd = 0f;
   KPOvals.MinVal = 0f;
   KPOvals.AbsKXKCD = 0f;
   KPOvals.AbsKXPO = 0f;
   KPOvals.kSDIup = 0f;
   KPOvals.kSDIdown = 0f;
   KPOvals.MaxVal = 0f;
   KPOvals.LnClose = 0f;
   KPOvals.StdDev9 = 0f;
   KPOvals.kPIret = false;
   KPOvals.kPIhPeak = false;
   KPOvals.DelPivot = false;
   KPOvals.kPIret_out = false;
   KPOvals.kPIhPeak_out = false;
   KPOvals.kPIhigh = false;
   KPOvals.kPIlow = false;
   KPOvals.kPIret_2 = false;
   KPOvals.kPIhPeak_2 = false;
   KPOvals.DelPivot_2 = false;
   KPOvals.kPIret_out_2 = false;
   KPOvals.kPIhPeak_out_2 = false;
   KPOvals.kPIhigh_2 = false;
   KPOvals.kPIlow_2 = false;
   KPOvalsSET = false;
  }

  /// <summary>
  /// Replaces only the first pivot set after KPO_SET, leaving the numeric values, the second set
  /// and the flag alone. It gets the same result as the if-chains in one expression each. For
  /// example, KPIr true, KPIhP false and KPIr_o false give kPIhigh false and kPIlow true.
  /// </summary>
  public void KPO_setKPIvals(bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o)
  {
   KPOvals.kPIret = KPIr;
   KPOvals.kPIhPeak = KPIhP;
   KPOvals.DelPivot = delP;
   KPOvals.kPIret_out = KPIr_o;
   KPOvals.kPIhPeak_out = KPIhP_o;
   KPOvals.kPIhigh = (KPIr && KPIhP) || (KPIr_o && KPIhP_o);
   KPOvals.kPIlow = (KPIr && !KPIhP) || (KPIr_o && !KPIhP_o);
  }

  /// <summary>
  /// Sets the second pivot set for the KPO slot and works out kPIhigh_2 and kPIlow_2 from it.
  /// </summary>
  public void KPO_setKPIvals_2(bool KPIr_2, bool KPIhP_2, bool delP_2, bool KPIr_o_2, bool KPIhP_o_2)
  {
   KPOvals.kPIret_2 = KPIr_2;
   KPOvals.kPIhPeak_2 = KPIhP_2;
   KPOvals.DelPivot_2 = delP_2;
   KPOvals.kPIret_out_2 = KPIr_o_2;
   KPOvals.kPIhPeak_out_2 = KPIhP_o_2;

   KPOvals.kPIhigh_2 = false;
   KPOvals.kPIlow_2 = false;
   if (KPOvals.kPIret_2) {
    if (KPOvals.kPIhPeak_2) KPOvals.kPIhigh_2 = true;
    else if (!KPOvals.kPIhPeak_2) KPOvals.kPIlow_2 = true;
   }
   if (KPOvals.kPIret_out_2) {
    if (KPOvals.kPIhPeak_out_2) KPOvals.kPIhigh_2 = true;
    else if (!KPOvals.kPIhPeak_out_2) KPOvals.kPIlow_2 = true;
   }
  }

// MKCD
  public void KMCD_SET(float KSDIup, float KSDIdown, float KXPO, float KXKCD, float absKXKCD, float maxVal, int matchingPeak, 
                      int lowBarNum, int highBarNum, int synthLowBarNum, int synthHighBarNum, int histoLBarNum, int histoHBarNUM,
                      float lnClose, float stdDev9, 
                      bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o, int divTB)
  {
   // Unlike KCD_SET, this stores the caller's synthLowBarNum and synthHighBarNum. Otherwise it
   // fills KMCDvals in the same layout and order.
   KMCDvals.MatchingPeak = matchingPeak;
   KMCDvals.LowBarNum = lowBarNum;
   KMCDvals.HighBarNum = highBarNum;
   KMCDvals.SynthLowBarNum = synthLowBarNum;
   KMCDvals.SynthHighBarNum = synthHighBarNum;
   KMCDvals.HistoLBarNum = histoLBarNum;
   KMCDvals.HistoHBarNum = histoHBarNUM;
   KMCDvals.DivThisBar = divTB;
   KMCDvals.kxpo = KXPO;
   KMCDvals.kxkcd = KXKCD;
   // As in KCD_SET, MinVal and AbsKXPO are zeroed because this is a CD-style slot.
   KMCDvals.MinVal = 0f;
   KMCDvals.AbsKXKCD = absKXKCD;
   KMCDvals.AbsKXPO = 0f;
   KMCDvals.kSDIup = KSDIup;
   KMCDvals.kSDIdown = KSDIdown;
   KMCDvals.MaxVal = maxVal;
   KMCDvals.LnClose = lnClose;
   KMCDvals.StdDev9 = stdDev9;
   KMCDvals.kPIret = KPIr;
   KMCDvals.kPIhPeak = KPIhP;
   KMCDvals.DelPivot = delP;
   KMCDvals.kPIret_out = KPIr_o;
   KMCDvals.kPIhPeak_out = KPIhP_o;

   // kPIhigh and kPIlow are worked out from the return and peak pairs exactly as in the other
   // setters.
   KMCDvals.kPIhigh = false;
   KMCDvals.kPIlow = false;
   if (KMCDvals.kPIret) {
    if (KMCDvals.kPIhPeak) KMCDvals.kPIhigh = true;
    else if (!KMCDvals.kPIhPeak) KMCDvals.kPIlow = true;
   }
   if (KMCDvals.kPIret_out) {
    if (KMCDvals.kPIhPeak_out) KMCDvals.kPIhigh = true;
    else if (!KMCDvals.kPIhPeak_out) KMCDvals.kPIlow = true;
   }

   // Wipes the second pivot set and HasPO, so KMCD_setKPIvals_2 and any HasPO assignment must come
   // after this SET.
   KMCDvals.kPIret_2 = false;
   KMCDvals.kPIhPeak_2 = false;
   KMCDvals.DelPivot_2 = false;
   KMCDvals.kPIret_out_2 = false;
   KMCDvals.kPIhPeak_out_2 = false;
   KMCDvals.kPIhigh_2 = false;
   KMCDvals.kPIlow_2 = false;
   KMCDvals.HasPO = false;
   KMCDvalsSET = true;
  } 
  /// <summary>
  /// Zeroes the whole KMCDvals slot and lowers KMCDvalsSET.
  /// </summary>
  public void KMCD_CLEAR()
  {
   KMCDvals.MatchingPeak = 0;
   KMCDvals.LowBarNum = 0;
   KMCDvals.HighBarNum = 0;
   KMCDvals.SynthLowBarNum = 0;
   KMCDvals.SynthHighBarNum = 0;
   KMCDvals.HistoLBarNum = 0;
   KMCDvals.HistoHBarNum = 0;
   KMCDvals.DivThisBar = 0;
   KMCDvals.kxpo = 0f;
   KMCDvals.kxkcd = 0f;
   KMCDvals.MinVal = 0f;
   KMCDvals.AbsKXKCD = 0f;
   KMCDvals.AbsKXPO = 0f;
   KMCDvals.kSDIup = 0f;
   KMCDvals.kSDIdown = 0f;
   KMCDvals.MaxVal = 0f;
   KMCDvals.LnClose = 0f;
   KMCDvals.StdDev9 = 0f;
   KMCDvals.kPIret = false;
   KMCDvals.kPIhPeak = false;
   KMCDvals.DelPivot = false;
   KMCDvals.kPIret_out = false;
   KMCDvals.kPIhPeak_out = false;
   KMCDvals.kPIhigh = false;
   KMCDvals.kPIlow = false;
   KMCDvals.kPIret_2 = false;
   KMCDvals.kPIhPeak_2 = false;
   KMCDvals.DelPivot_2 = false;
   KMCDvals.kPIret_out_2 = false;
   KMCDvals.kPIhPeak_out_2 = false;
   KMCDvals.kPIhigh_2 = false;
   KMCDvals.kPIlow_2 = false;
   KMCDvals.HasPO = false;
   KMCDvalsSET = false;
  }

  /// <summary>
  /// Writes the second pivot set for the KMCD slot and works out its high and low flags. The slot
  /// flag is not touched.
  /// </summary>
  public void KMCD_setKPIvals_2(bool KPIr_2, bool KPIhP_2, bool delP_2, bool KPIr_o_2, bool KPIhP_o_2)
  {
   KMCDvals.kPIret_2 = KPIr_2;
   KMCDvals.kPIhPeak_2 = KPIhP_2;
   KMCDvals.DelPivot_2 = delP_2;
   KMCDvals.kPIret_out_2 = KPIr_o_2;
   KMCDvals.kPIhPeak_out_2 = KPIhP_o_2;

   KMCDvals.kPIhigh_2 = false;
   KMCDvals.kPIlow_2 = false;
   if (KMCDvals.kPIret_2) {
    if (KMCDvals.kPIhPeak_2) KMCDvals.kPIhigh_2 = true;
    else if (!KMCDvals.kPIhPeak_2) KMCDvals.kPIlow_2 = true;
   }
   if (KMCDvals.kPIret_out_2) {
    if (KMCDvals.kPIhPeak_out_2) KMCDvals.kPIhigh_2 = true;
    else if (!KMCDvals.kPIhPeak_out_2) KMCDvals.kPIlow_2 = true;
   }
  }


  public void KMPO_SET(float KSDIup, float KSDIdown, float KXPO, float minVal, float absKXPO, float maxVal, int matchingPeak, 
                       int lowBarNum, int highBarNum, int synthLowBarNum, int synthHighBarNum, int histoLBarNum, int histoHBarNUM, 
                       float lnClose, float stdDev9,
                       bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o, int divTB)
  {
   // This is the PO-style counterpart of KMCD_SET. It keeps the synthetic bar numbers, stores
   // MinVal and AbsKXPO, and zeroes the CD-only fields.
   KMPOvals.MatchingPeak = matchingPeak;
   KMPOvals.LowBarNum = lowBarNum;
   KMPOvals.HighBarNum = highBarNum;
   KMPOvals.SynthLowBarNum = synthLowBarNum;
   KMPOvals.SynthHighBarNum = synthHighBarNum;
   KMPOvals.HistoLBarNum = histoLBarNum;
   KMPOvals.HistoHBarNum = histoHBarNUM;
   KMPOvals.DivThisBar = divTB;
   KMPOvals.kxpo = KXPO;
   // kxkcd and AbsKXKCD are zeroed because they do not apply to this slot.
   KMPOvals.kxkcd = 0f;
   KMPOvals.MinVal = minVal;
   KMPOvals.AbsKXKCD = 0f;
   KMPOvals.AbsKXPO = absKXPO;
   KMPOvals.kSDIup = KSDIup;
   KMPOvals.kSDIdown = KSDIdown;
   KMPOvals.MaxVal = maxVal;
   KMPOvals.LnClose = lnClose;
   KMPOvals.StdDev9 = stdDev9;
   KMPOvals.kPIret = KPIr;
   KMPOvals.kPIhPeak = KPIhP;
   KMPOvals.DelPivot = delP;
   KMPOvals.kPIret_out = KPIr_o;
   KMPOvals.kPIhPeak_out = KPIhP_o;
   // Each pair whose return flag is set marks the high or low result according to its peak flag.
   KMPOvals.kPIhigh = false;
   KMPOvals.kPIlow = false;
   if (KMPOvals.kPIret) {
    if (KMPOvals.kPIhPeak) KMPOvals.kPIhigh = true;
    else if (!KMPOvals.kPIhPeak) KMPOvals.kPIlow = true;
   }
   if (KMPOvals.kPIret_out) {
    if (KMPOvals.kPIhPeak_out) KMPOvals.kPIhigh = true;
    else if (!KMPOvals.kPIhPeak_out) KMPOvals.kPIlow = true;
   }

   // The second pivot set is reset here, so it has to be filled after this call.
   KMPOvals.kPIret_2 = false;
   KMPOvals.kPIhPeak_2 = false;
   KMPOvals.DelPivot_2 = false;
   KMPOvals.kPIret_out_2 = false;
   KMPOvals.kPIhPeak_out_2 = false;
   KMPOvals.kPIhigh_2 = false;
   KMPOvals.kPIlow_2 = false;
   KMPOvalsSET = true;
  } 

  /// <summary>
  /// Returns the KMPOvals slot to zero or false and lowers KMPOvalsSET.
  /// </summary>
  public void KMPO_CLEAR()
  {
   KMPOvals.MatchingPeak = 0;
   KMPOvals.LowBarNum = 0;
   KMPOvals.HighBarNum = 0;
   KMPOvals.SynthLowBarNum = 0;
   KMPOvals.SynthHighBarNum = 0;
   KMPOvals.HistoLBarNum = 0;
   KMPOvals.HistoHBarNum = 0;
   KMPOvals.DivThisBar = 0;
   KMPOvals.kxpo = 0f;
   KMPOvals.kxkcd = 0f;
   KMPOvals.MinVal = 0f;
   KMPOvals.AbsKXKCD = 0f;
   KMPOvals.AbsKXPO = 0f;
   KMPOvals.kSDIup = 0f;
   KMPOvals.kSDIdown = 0f;
   KMPOvals.MaxVal = 0f;
   KMPOvals.LnClose = 0f;
   KMPOvals.StdDev9 = 0f;
   KMPOvals.kPIret = false;
   KMPOvals.kPIhPeak = false;
   KMPOvals.DelPivot = false;
   KMPOvals.kPIret_out = false;
   KMPOvals.kPIhPeak_out = false;
   KMPOvals.kPIhigh = false;
   KMPOvals.kPIlow = false;
   KMPOvals.kPIret_2 = false;
   KMPOvals.kPIhPeak_2 = false;
   KMPOvals.DelPivot_2 = false;
   KMPOvals.kPIret_out_2 = false;
   KMPOvals.kPIhPeak_out_2 = false;
   KMPOvals.kPIhigh_2 = false;
   KMPOvals.kPIlow_2 = false;
   KMPOvalsSET = false;
  }

  /// <summary>
  /// Replaces the first pivot set of the KMPO slot and recomputes kPIhigh and kPIlow. The second
  /// set, the numeric values and the flag are left as they were.
  /// </summary>
  public void KMPO_setKPIvals(bool KPIr, bool KPIhP, bool delP, bool KPIr_o, bool KPIhP_o)
  {
   KMPOvals.kPIret = KPIr;
   KMPOvals.kPIhPeak = KPIhP;
   KMPOvals.DelPivot = delP;
   KMPOvals.kPIret_out = KPIr_o;
   KMPOvals.kPIhPeak_out = KPIhP_o;
   KMPOvals.kPIhigh = (KPIr && KPIhP) || (KPIr_o && KPIhP_o);
   KMPOvals.kPIlow = (KPIr && !KPIhP) || (KPIr_o && !KPIhP_o);
  }

  /// <summary>
  /// Fills the second pivot set of the KMPO slot with the same high and low rule.
  /// </summary>
  public void KMPO_setKPIvals_2(bool KPIr_2, bool KPIhP_2, bool delP_2, bool KPIr_o_2, bool KPIhP_o_2)
  {
   KMPOvals.kPIret_2 = KPIr_2;
   KMPOvals.kPIhPeak_2 = KPIhP_2;
   KMPOvals.DelPivot_2 = delP_2;
   KMPOvals.kPIret_out_2 = KPIr_o_2;
   KMPOvals.kPIhPeak_out_2 = KPIhP_o_2;

   KMPOvals.kPIhigh_2 = false;
   KMPOvals.kPIlow_2 = false;
   if (KMPOvals.kPIret_2) {
    if (KMPOvals.kPIhPeak_2) KMPOvals.kPIhigh_2 = true;
    else if (!KMPOvals.kPIhPeak_2) KMPOvals.kPIlow_2 = true;
   }
   if (KMPOvals.kPIret_out_2) {
    if (KMPOvals.kPIhPeak_out_2) KMPOvals.kPIhigh_2 = true;
    else if (!KMPOvals.kPIhPeak_out_2) KMPOvals.kPIlow_2 = true;
   }
  }

  /// <summary>
  /// Builds a bar with an integer date and leaves Date2 at default(DateTime). It then puts every
  /// indicator group, including the four momentum slots, into its unset state.
  /// </summary>
  public DataBar(float open, float high, float low, float close, int barNum, int date)
  {
   Open = open;
   High = high;
   Low = low;
   Close = close;
   BarNum = barNum;
   Date = date;
   // The following are initialized because they are not always explicitly set before use.
   trd3 = 0f;     // used by KRevBars
   atr3 = 0f;     // used by KRevBars
   dtr3 = 0f;     // used by KRevBars
   KREVvalsSET = false;     // used by KRevBars
   pO = 0f;     // used by KStopBars
   Strd3 = 0f;     // used by KStopBars
   Satr3 = 0f;     // used by KStopBars
   Sdtr3 = 0f;     // used by KStopBars
   oscl = false;     // used by KStopBars
   KSTOPvalsSET = false;     // used by KStopBars
   RisingFalling = 0;      // used by KPivotBars
   Inside = false;
   Outside = false;     // used by KPivotBars
   KPIVOTvalsSET = false;    // used by KPivotBars
   KPIret = false;     // used by KPivotBars
   KPIhPeak = false;     // used by KPivotBars
   delPivot = false;     // used by KPivotBars
   KPIret_out = false;     // used by KPivotBars
   KPIhPeak_out = false;     // used by KPivotBars
   KPIhigh = false;     // used by entire KEE System
   KPIlow = false;     // used by entire KEE System
   lastHighPivot = 0f;     // used by KEE System
   lastLowPivot = 0f;     // used by KEE System
   longCount = 0;    // used by KPivotBars
   shortCount = 0;    // used by KPivotBars
   lastFX = 0;       // used by KPivotBars
   KEESlongFLAG = 0;     // used by KEE System
   KEESshortFLAG = 0;    // used by KEE System
   lastLongBar = 0;     // used by KEE System
   lastShortBar = 0;    // used by KEE System
   TDF = 0f;       // used by KPivotBars
   TDS = 0f;       // used by KPivotBars
   permStoTDF = 0f;     // used by KPivotBars
   permStoTDS = 0f;     // used by KPivotBars
   RSIval = 0.0f;    // used by KEE System
   KEES_vFXvalsSET = false;    // used by KPivotBars
   KEES_vFXvalsSET_TD = false;    // used by KPivotBars
   KEES_vFXvalsSET_permStoTD = false;    // used by KPivotBars

   // Each slot gets a fresh MOM_VALUES from new before its members are zeroed, so every bar starts
   // with its own slot values.
   KCDvals = new MOM_VALUES();
   KCDvals.MatchingPeak = 0;
   KCDvals.LowBarNum = 0;
   KCDvals.HighBarNum = 0;
   KCDvals.SynthLowBarNum = 0;
   KCDvals.SynthHighBarNum = 0;
   KCDvals.HistoLBarNum = 0;
   KCDvals.HistoHBarNum = 0;
   KCDvals.DivThisBar = 0;
   KCDvals.kxpo = 0f;
   KCDvals.kxkcd = 0f;
   KCDvals.MinVal = 0f;
   KCDvals.AbsKXKCD = 0f;
   KCDvals.AbsKXPO = 0f;
   KCDvals.kSDIup = 0f;
   KCDvals.kSDIdown = 0f;
   KCDvals.MaxVal = 0f;
   KCDvals.LnClose = 0f;
   KCDvals.StdDev9 = 0f;
   KCDvals.kPIret = false;
   KCDvals.kPIhPeak = false;
   KCDvals.DelPivot = false;
   KCDvals.kPIret_out = false;
   KCDvals.kPIhPeak_out = false;
   KCDvals.kPIhigh = false;
   KCDvals.kPIlow = false;
   KCDvals.kPIret_2 = false;
   KCDvals.kPIhPeak_2 = false;
   KCDvals.DelPivot_2 = false;
   KCDvals.kPIret_out_2 = false;
   KCDvals.kPIhPeak_out_2 = false;
   KCDvals.kPIhigh_2 = false;
   KCDvals.kPIlow_2 = false;
   KCDvals.HasPO = false;
   KCDvalsSET = false;

   KPOvals = new MOM_VALUES();
   KPOvals.MatchingPeak = 0;
   KPOvals.LowBarNum = 0;
   KPOvals.HighBarNum = 0;
   KPOvals.SynthLowBarNum = 0;
   KPOvals.SynthHighBarNum = 0;
   KPOvals.HistoLBarNum = 0;
   KPOvals.HistoHBarNum = 0;
   KPOvals.DivThisBar = 0;
   KPOvals.kxpo = 0f;
   KPOvals.kxkcd = 0f;
   KPOvals.MinVal = 0f;
   KPOvals.AbsKXKCD = 0f;
   KPOvals.AbsKXPO = 0f;
   KPOvals.kSDIup = 0f;
   KPOvals.kSDIdown = 0f;
   KPOvals.MaxVal = 0f;
   KPOvals.LnClose = 0f;
   KPOvals.StdDev9 = 0f;
   KPOvals.kPIret = false;
   KPOvals.kPIhPeak = false;
   KPOvals.DelPivot = false;
   KPOvals.kPIret_out = false;
   KPOvals.kPIhPeak_out = false;
   KPOvals.kPIhigh = false;
   KPOvals.kPIlow = false;
   KPOvals.kPIret_2 = false;
   KPOvals.kPIhPeak_2 = false;
   KPOvals.DelPivot_2 = false;
   KPOvals.kPIret_out_2 = false;
   KPOvals.kPIhPeak_out_2 = false;
   KPOvals.kPIhigh_2 = false;
   KPOvals.kPIlow_2 = false;
   KPOvals.HasPO = false;
   KPOvalsSET = false;

   KMCDvals = new MOM_VALUES();
   KMCDvals.MatchingPeak = 0;
   KMCDvals.LowBarNum = 0;
   KMCDvals.HighBarNum = 0;
   KMCDvals.SynthLowBarNum = 0;
   KMCDvals.SynthHighBarNum = 0;
   KMCDvals.HistoLBarNum = 0;
   KMCDvals.HistoHBarNum = 0;
   KMCDvals.DivThisBar = 0;
   KMCDvals.kxpo = 0f;
   KMCDvals.kxkcd = 0f;
   KMCDvals.MinVal = 0f;
   KMCDvals.AbsKXKCD = 0f;
   KMCDvals.AbsKXPO = 0f;
   KMCDvals.kSDIup = 0f;
   KMCDvals.kSDIdown = 0f;
   KMCDvals.MaxVal = 0f;
   KMCDvals.LnClose = 0f;
   KMCDvals.StdDev9 = 0f;
   KMCDvals.kPIret = false;
   KMCDvals.kPIhPeak = false;
   KMCDvals.DelPivot = false;
   KMCDvals.kPIret_out = false;
   KMCDvals.kPIhPeak_out = false;
   KMCDvals.kPIhigh = false;
   KMCDvals.kPIlow = false;
   KMCDvals.kPIret_2 = false;
   KMCDvals.kPIhPeak_2 = false;
   KMCDvals.DelPivot_2 = false;
   KMCDvals.kPIret_out_2 = false;
   KMCDvals.kPIhPeak_out_2 = false;
   KMCDvals.kPIhigh_2 = false;
   KMCDvals.kPIlow_2 = false;
   KMCDvals.HasPO = false;
   KMCDvalsSET = false;

   KMPOvals = new MOM_VALUES();
   KMPOvals.MatchingPeak = 0;
   KMPOvals.LowBarNum = 0;
   KMPOvals.HighBarNum = 0;
   KMPOvals.SynthLowBarNum = 0;
   KMPOvals.SynthHighBarNum = 0;
   KMPOvals.HistoLBarNum = 0;
   KMPOvals.HistoHBarNum = 0;
   KMPOvals.DivThisBar = 0;
   KMPOvals.kxpo = 0f;
   KMPOvals.kxkcd = 0f;
   KMPOvals.MinVal = 0f;
   KMPOvals.AbsKXKCD = 0f;
   KMPOvals.AbsKXPO = 0f;
   KMPOvals.kSDIup = 0f;
   KMPOvals.kSDIdown = 0f;
   KMPOvals.MaxVal = 0f;
   KMPOvals.LnClose = 0f;
   KMPOvals.StdDev9 = 0f;
   KMPOvals.kPIret = false;
   KMPOvals.kPIhPeak = false;
   KMPOvals.DelPivot = false;
   KMPOvals.kPIret_out = false;
   KMPOvals.kPIhPeak_out = false;
   KMPOvals.kPIhigh = false;
   KMPOvals.kPIlow = false;
   KMPOvals.kPIret_2 = false;
   KMPOvals.kPIhPeak_2 = false;
   KMPOvals.DelPivot_2 = false;
   KMPOvals.kPIret_out_2 = false;
   KMPOvals.kPIhPeak_out_2 = false;
   KMPOvals.kPIhigh_2 = false;
   KMPOvals.kPIlow_2 = false;
   KMPOvals.HasPO = false;
   KMPOvalsSET = false;

   // This second block also covers fields the first block skipped, such as v81_Lenter, v81_Senter
   // and the two permStoAvg fields.
   KPIret = false;
   KPIhPeak = false;
   delPivot = false;
   KPIret_out = false;
   KPIhPeak_out = false;
   KPIhigh = false;
   KPIlow = false;
   lastHighPivot = 0f;
   lastLowPivot = 0f;
   v81_Lenter = false;
   v81_Senter = false;
   longCount = 0;
   shortCount = 0;
   lastFX = 0;
   KEESlongFLAG = 0;
   KEESshortFLAG = 0;
   lastLongBar = 0;
   lastShortBar = 0;
   TDF = 0f;
   TDS = 0f;
   permStoTDF = 0f;
   permStoTDS = 0f;
   permStoTDS = 0f;
   permStoAvgDF = 0f;
   permStoAvgDS = 0f;

   // Zeroes the KEES floats that no setter in this class writes.
   KEES_lnClose = 0f;     // used by KEE System
   KEES_stdDev9 = 0f;     // used by KEE System
   KEES_KSDIup = 0f;     // used by KEE System
   KEES_KSDIdown = 0f;     // used by KEE System
   KEES_KXPO = 0f;     // used by KEE System
   KEES_absKXKCD = 0f;     // used by KEE System
   KEES_KXKCD = 0f;     // used by KEE System
   KEES_absKXKCD = 0f;    // used by KEE System
   KEES_maxVal = 0f;     // used by KEE System
   KEES_stdDev9 = 0f;     // used by KEE System
  }

  /// <summary>
  /// Same as the six-argument constructor, except that it also stores the DateTime date in Date2.
  /// </summary>
  public DataBar(float open, float high, float low, float close, int barNum, int date, DateTime date2)
  {
   Open = open;
   High = high;
   Low = low;
   Close = close;
   BarNum = barNum;
   Date = date;
   // This is the only constructor that assigns Date2.
   Date2 = date2;
   // The following are initialized because they are not always explicitly set before use.
   trd3 = 0f;     // used by KRevBars
   atr3 = 0f;     // used by KRevBars
   dtr3 = 0f;     // used by KRevBars
   KREVvalsSET = false;     // used by KRevBars
   pO = 0f;     // used by KStopBars
   Strd3 = 0f;     // used by KStopBars
   Satr3 = 0f;     // used by KStopBars
   Sdtr3 = 0f;     // used by KStopBars
   oscl = false;     // used by KStopBars
   KSTOPvalsSET = false;     // used by KStopBars
   RisingFalling = 0;      // used by KPivotBars
   Inside = false;
   Outside = false;     // used by KPivotBars
   KPIVOTvalsSET = false;    // used by KPivotBars
   KPIret = false;     // used by KPivotBars
   KPIhPeak = false;     // used by KPivotBars
   delPivot = false;     // used by KPivotBars
   KPIret_out = false;     // used by KPivotBars
   KPIhPeak_out = false;     // used by KPivotBars
   KPIhigh = false;     // used by entire KEE System
   KPIlow = false;     // used by entire KEE System
   lastHighPivot = 0f;     // used by KEE System
   lastLowPivot = 0f;     // used by KEE System
   longCount = 0;    // used by KPivotBars
   shortCount = 0;    // used by KPivotBars
   lastFX = 0;       // used by KPivotBars
   KEESlongFLAG = 0;     // used by KEE System
   KEESshortFLAG = 0;    // used by KEE System
   lastLongBar = 0;     // used by KEE System
   lastShortBar = 0;    // used by KEE System
   TDF = 0f;       // used by KPivotBars
   TDS = 0f;       // used by KPivotBars
   permStoTDF = 0f;     // used by KPivotBars
   permStoTDS = 0f;     // used by KPivotBars
   RSIval = 0.0f;    // used by KEE System
   KEES_vFXvalsSET = false;    // used by KPivotBars
   KEES_vFXvalsSET_TD = false;    // used by KPivotBars
   KEES_vFXvalsSET_permStoTD = false;    // used by KPivotBars

   KCDvals = new MOM_VALUES();
   KCDvals.MatchingPeak = 0;
   KCDvals.LowBarNum = 0;
   KCDvals.HighBarNum = 0;
   KCDvals.SynthLowBarNum = 0;
   KCDvals.SynthHighBarNum = 0;
   KCDvals.HistoLBarNum = 0;
   KCDvals.HistoHBarNum = 0;
   KCDvals.DivThisBar = 0;
   KCDvals.kxpo = 0f;
   KCDvals.kxkcd = 0f;
   KCDvals.MinVal = 0f;
   KCDvals.AbsKXKCD = 0f;
   KCDvals.AbsKXPO = 0f;
   KCDvals.kSDIup = 0f;
   KCDvals.kSDIdown = 0f;
   KCDvals.MaxVal = 0f;
   KCDvals.LnClose = 0f;
   KCDvals.StdDev9 = 0f;
   KCDvals.kPIret = false;
   KCDvals.kPIhPeak = false;
   KCDvals.DelPivot = false;
   KCDvals.kPIret_out = false;
   KCDvals.kPIhPeak_out = false;
   KCDvals.kPIhigh = false;
   KCDvals.kPIlow = false;
   KCDvals.kPIret_2 = false;
   KCDvals.kPIhPeak_2 = false;
   KCDvals.DelPivot_2 = false;
   KCDvals.kPIret_out_2 = false;
   KCDvals.kPIhPeak_out_2 = false;
   KCDvals.kPIhigh_2 = false;
   KCDvals.kPIlow_2 = false;
   KCDvals.HasPO = false;
   KCDvalsSET = false;

   KPOvals = new MOM_VALUES();
   KPOvals.MatchingPeak = 0;
   KPOvals.LowBarNum = 0;
   KPOvals.HighBarNum = 0;
   KPOvals.SynthLowBarNum = 0;
   KPOvals.SynthHighBarNum = 0;
   KPOvals.HistoLBarNum = 0;
   KPOvals.HistoHBarNum = 0;
   KPOvals.DivThisBar = 0;
   KPOvals.kxpo = 0f;
   KPOvals.kxkcd = 0f;
   KPOvals.MinVal = 0f;
   KPOvals.AbsKXKCD = 0f;
   KPOvals.AbsKXPO = 0f;
   KPOvals.kSDIup = 0f;
   KPOvals.kSDIdown = 0f;
   KPOvals.MaxVal = 0f;
   KPOvals.LnClose = 0f;
   KPOvals.StdDev9 = 0f;
   KPOvals.kPIret = false;
   KPOvals.kPIhPeak = false;
   KPOvals.DelPivot = false;
   KPOvals.kPIret_out = false;
   KPOvals.kPIhPeak_out = false;
   KPOvals.kPIhigh = false;
   KPOvals.kPIlow = false;
   KPOvals.kPIret_2 = false;
   KPOvals.kPIhPeak_2 = false;
   KPOvals.DelPivot_2 = false;
   KPOvals.kPIret_out_2 = false;
   KPOvals.kPIhPeak_out_2 = false;
   KPOvals.kPIhigh_2 = false;
   KPOvals.kPIlow_2 = false;
   KPOvals.HasPO = false;
   KPOvalsSET = false;

   KMCDvals = new MOM_VALUES();
   KMCDvals.MatchingPeak = 0;
   KMCDvals.LowBarNum = 0;
   KMCDvals.HighBarNum = 0;
   KMCDvals.SynthLowBarNum = 0;
   KMCDvals.SynthHighBarNum = 0;
   KMCDvals.HistoLBarNum = 0;
   KMCDvals.HistoHBarNum = 0;
   KMCDvals.DivThisBar = 0;
   KMCDvals.kxpo = 0f;
   KMCDvals.kxkcd = 0f;
   KMCDvals.MinVal = 0f;
   KMCDvals.AbsKXKCD = 0f;
   KMCDvals.AbsKXPO = 0f;
   KMCDvals.kSDIup = 0f;
   KMCDvals.kSDIdown = 0f;
   KMCDvals.MaxVal = 0f;
   KMCDvals.LnClose = 0f;
   KMCDvals.StdDev9 = 0f;
   KMCDvals.kPIret = false;
   KMCDvals.kPIhPeak = false;
   KMCDvals.DelPivot = false;
   KMCDvals.kPIret_out = false;
   KMCDvals.kPIhPeak_out = false;
   KMCDvals.kPIhigh = false;
   KMCDvals.kPIlow = false;
   KMCDvals.kPIret_2 = false;
   KMCDvals.kPIhPeak_2 = false;
   KMCDvals.DelPivot_2 = false;
   KMCDvals.kPIret_out_2 = false;
   KMCDvals.kPIhPeak_out_2 = false;
   KMCDvals.kPIhigh_2 = false;
   KMCDvals.kPIlow_2 = false;
   KMCDvals.HasPO = false;
   KMCDvalsSET = false;

   KMPOvals = new MOM_VALUES();
   KMPOvals.MatchingPeak = 0;
   KMPOvals.LowBarNum = 0;
   KMPOvals.HighBarNum = 0;
   KMPOvals.SynthLowBarNum = 0;
   KMPOvals.SynthHighBarNum = 0;
   KMPOvals.HistoLBarNum = 0;
   KMPOvals.HistoHBarNum = 0;
   KMPOvals.DivThisBar = 0;
   KMPOvals.kxpo = 0f;
   KMPOvals.kxkcd = 0f;
   KMPOvals.MinVal = 0f;
   KMPOvals.AbsKXKCD = 0f;
   KMPOvals.AbsKXPO = 0f;
   KMPOvals.kSDIup = 0f;
   KMPOvals.kSDIdown = 0f;
   KMPOvals.MaxVal = 0f;
   KMPOvals.LnClose = 0f;
   KMPOvals.StdDev9 = 0f;
   KMPOvals.kPIret = false;
   KMPOvals.kPIhPeak = false;
   KMPOvals.DelPivot = false;
   KMPOvals.kPIret_out = false;
   KMPOvals.kPIhPeak_out = false;
   KMPOvals.kPIhigh = false;
   KMPOvals.kPIlow = false;
   KMPOvals.kPIret_2 = false;
   KMPOvals.kPIhPeak_2 = false;
   KMPOvals.DelPivot_2 = false;
   KMPOvals.kPIret_out_2 = false;
   KMPOvals.kPIhPeak_out_2 = false;
   KMPOvals.kPIhigh_2 = false;
   KMPOvals.kPIlow_2 = false;
   KMPOvals.HasPO = false;
   KMPOvalsSET = false;

   KPIret = false;
   KPIhPeak = false;
   delPivot = false;
   KPIret_out = false;
   KPIhPeak_out = false;
   KPIhigh = false;
   KPIlow = false;
   lastHighPivot = 0f;
   lastLowPivot = 0f;
   v81_Lenter = false;
   v81_Senter = false;
   longCount = 0;
   shortCount = 0;
   lastFX = 0;
   KEESlongFLAG = 0;
   KEESshortFLAG = 0;
   lastLongBar = 0;
   lastShortBar = 0;
   TDF = 0f;
   TDS = 0f;
   permStoTDF = 0f;
   permStoTDS = 0f;
   permStoTDS = 0f;
   permStoAvgDF = 0f;
   permStoAvgDS = 0f;

   KEES_lnClose = 0f;     // used by KEE System
   KEES_stdDev9 = 0f;     // used by KEE System
   KEES_KSDIup = 0f;     // used by KEE System
   KEES_KSDIdown = 0f;     // used by KEE System
   KEES_KXPO = 0f;     // used by KEE System
   KEES_absKXKCD = 0f;     // used by KEE System
   KEES_KXKCD = 0f;     // used by KEE System
   KEES_absKXKCD = 0f;    // used by KEE System
   KEES_maxVal = 0f;     // used by KEE System
   KEES_stdDev9 = 0f;     // used by KEE System
  }

  /// <summary>
  /// Builds a bar without any date: Date is 0 and Date2 stays default(DateTime). This overload ends
  /// after the four slots. The fields the other constructors zero a second time keep their C#
  /// default of zero or false, so a new bar reads the same either way.
  /// </summary>
  public DataBar(float open, float high, float low, float close, int barNum)
  {
   Open = open;
   High = high;
   Low = low;
   Close = close;
   BarNum = barNum;
   // A Date of 0 marks a bar built without a date.
   Date = 0;
   // The following are initialized because they are not always explicitly set before use.
   trd3 = 0f;     // used by KRevBars
   atr3 = 0f;     // used by KRevBars
   dtr3 = 0f;     // used by KRevBars
   KREVvalsSET = false;     // used by KRevBars
   pO = 0f;     // used by KStopBars
   Strd3 = 0f;     // used by KStopBars
   Satr3 = 0f;     // used by KStopBars
   Sdtr3 = 0f;     // used by KStopBars
   oscl = false;     // used by KStopBars
   KSTOPvalsSET = false;     // used by KStopBars
   RisingFalling = 0;      // used by KPivotBars
   Inside = false;
   Outside = false;     // used by KPivotBars
   KPIVOTvalsSET = false;    // used by KPivotBars
   KPIret = false;     // used by KPivotBars
   KPIhPeak = false;     // used by KPivotBars
   delPivot = false;     // used by KPivotBars
   KPIret_out = false;     // used by KPivotBars
   KPIhPeak_out = false;     // used by KPivotBars
   KPIhigh = false;     // used by entire KEE System
   KPIlow = false;     // used by entire KEE System
   lastHighPivot = 0f;     // used by KEE System
   lastLowPivot = 0f;     // used by KEE System
   longCount = 0;    // used by KPivotBars
   shortCount = 0;    // used by KPivotBars
   lastFX = 0;       // used by KPivotBars
   KEESlongFLAG = 0;     // used by KEE System
   KEESshortFLAG = 0;    // used by KEE System
   lastLongBar = 0;     // used by KEE System
   lastShortBar = 0;    // used by KEE System
   TDF = 0f;       // used by KPivotBars
   TDS = 0f;       // used by KPivotBars
   permStoTDF = 0f;     // used by KPivotBars
   permStoTDS = 0f;     // used by KPivotBars
   RSIval = 0.0f;    // used by KEE System
   KEES_vFXvalsSET = false;    // used by KPivotBars
   KEES_vFXvalsSET_TD = false;    // used by KPivotBars
   KEES_vFXvalsSET_permStoTD = false;    // used by KPivotBars

   KCDvals = new MOM_VALUES();
   KCDvals.MatchingPeak = 0;
   KCDvals.LowBarNum = 0;
   KCDvals.HighBarNum = 0;
   KCDvals.SynthLowBarNum = 0;
   KCDvals.SynthHighBarNum = 0;
   KCDvals.HistoLBarNum = 0;
   KCDvals.HistoHBarNum = 0;
   KCDvals.DivThisBar = 0;
   KCDvals.kxpo = 0f;
   KCDvals.kxkcd = 0f;
   KCDvals.MinVal = 0f;
   KCDvals.AbsKXKCD = 0f;
   KCDvals.AbsKXPO = 0f;
   KCDvals.kSDIup = 0f;
   KCDvals.kSDIdown = 0f;
   KCDvals.MaxVal = 0f;
   KCDvals.LnClose = 0f;
   KCDvals.StdDev9 = 0f;
   KCDvals.kPIret = false;
   KCDvals.kPIhPeak = false;
   KCDvals.DelPivot = false;
   KCDvals.kPIret_out = false;
   KCDvals.kPIhPeak_out = false;
   KCDvals.kPIhigh = false;
   KCDvals.kPIlow = false;
   KCDvals.kPIret_2 = false;
   KCDvals.kPIhPeak_2 = false;
   KCDvals.DelPivot_2 = false;
   KCDvals.kPIret_out_2 = false;
   KCDvals.kPIhPeak_out_2 = false;
   KCDvals.kPIhigh_2 = false;
   KCDvals.kPIlow_2 = false;
   KCDvals.HasPO = false;
   KCDvalsSET = false;

   KPOvals = new MOM_VALUES();
   KPOvals.MatchingPeak = 0;
   KPOvals.LowBarNum = 0;
   KPOvals.HighBarNum = 0;
   KPOvals.SynthLowBarNum = 0;
   KPOvals.SynthHighBarNum = 0;
   KPOvals.HistoLBarNum = 0;
   KPOvals.HistoHBarNum = 0;
   KPOvals.DivThisBar = 0;
   KPOvals.kxpo = 0f;
   KPOvals.kxkcd = 0f;
   KPOvals.MinVal = 0f;
   KPOvals.AbsKXKCD = 0f;
   KPOvals.AbsKXPO = 0f;
   KPOvals.kSDIup = 0f;
   KPOvals.kSDIdown = 0f;
   KPOvals.MaxVal = 0f;
   KPOvals.LnClose = 0f;
   KPOvals.StdDev9 = 0f;
   KPOvals.kPIret = false;
   KPOvals.kPIhPeak = false;
   KPOvals.DelPivot = false;
   KPOvals.kPIret_out = false;
   KPOvals.kPIhPeak_out = false;
   KPOvals.kPIhigh = false;
   KPOvals.kPIlow = false;
   KPOvals.kPIret_2 = false;
   KPOvals.kPIhPeak_2 = false;
   KPOvals.DelPivot_2 = false;
   KPOvals.kPIret_out_2 = false;
   KPOvals.kPIhPeak_out_2 = false;
   KPOvals.kPIhigh_2 = false;
   KPOvals.kPIlow_2 = false;
   KPOvals.HasPO = false;
   KPOvalsSET = false;

   KMCDvals = new MOM_VALUES();
   KMCDvals.MatchingPeak = 0;
   KMCDvals.LowBarNum = 0;
   KMCDvals.HighBarNum = 0;
   KMCDvals.SynthLowBarNum = 0;
   KMCDvals.SynthHighBarNum = 0;
   KMCDvals.HistoLBarNum = 0;
   KMCDvals.HistoHBarNum = 0;
   KMCDvals.DivThisBar = 0;
   KMCDvals.kxpo = 0f;
   KMCDvals.kxkcd = 0f;
   KMCDvals.MinVal = 0f;
   KMCDvals.AbsKXKCD = 0f;
   KMCDvals.AbsKXPO = 0f;
   KMCDvals.kSDIup = 0f;
   KMCDvals.kSDIdown = 0f;
   KMCDvals.MaxVal = 0f;
   KMCDvals.LnClose = 0f;
   KMCDvals.StdDev9 = 0f;
   KMCDvals.kPIret = false;
   KMCDvals.kPIhPeak = false;
   KMCDvals.DelPivot = false;
   KMCDvals.kPIret_out = false;
   KMCDvals.kPIhPeak_out = false;
   KMCDvals.kPIhigh = false;
   KMCDvals.kPIlow = false;
   KMCDvals.kPIret_2 = false;
   KMCDvals.kPIhPeak_2 = false;
   KMCDvals.DelPivot_2 = false;
   KMCDvals.kPIret_out_2 = false;
   KMCDvals.kPIhPeak_out_2 = false;
   KMCDvals.kPIhigh_2 = false;
   KMCDvals.kPIlow_2 = false;
   KMCDvals.HasPO = false;
   KMCDvalsSET = false;

   KMPOvals = new MOM_VALUES();
   KMPOvals.MatchingPeak = 0;
   KMPOvals.LowBarNum = 0;
   KMPOvals.HighBarNum = 0;
   KMPOvals.SynthLowBarNum = 0;
   KMPOvals.SynthHighBarNum = 0;
   KMPOvals.HistoLBarNum = 0;
   KMPOvals.HistoHBarNum = 0;
   KMPOvals.DivThisBar = 0;
   KMPOvals.kxpo = 0f;
   KMPOvals.kxkcd = 0f;
   KMPOvals.MinVal = 0f;
   KMPOvals.AbsKXKCD = 0f;
   KMPOvals.AbsKXPO = 0f;
   KMPOvals.kSDIup = 0f;
   KMPOvals.kSDIdown = 0f;
   KMPOvals.MaxVal = 0f;
   KMPOvals.LnClose = 0f;
   KMPOvals.StdDev9 = 0f;
   KMPOvals.kPIret = false;
   KMPOvals.kPIhPeak = false;
   KMPOvals.DelPivot = false;
   KMPOvals.kPIret_out = false;
   KMPOvals.kPIhPeak_out = false;
   KMPOvals.kPIhigh = false;
   KMPOvals.kPIlow = false;
   KMPOvals.kPIret_2 = false;
   KMPOvals.kPIhPeak_2 = false;
   KMPOvals.DelPivot_2 = false;
   KMPOvals.kPIret_out_2 = false;
   KMPOvals.kPIhPeak_out_2 = false;
   KMPOvals.kPIhigh_2 = false;
   KMPOvals.kPIlow_2 = false;
   KMPOvals.HasPO = false;
   KMPOvalsSET = false;
  }

  ~DataBar()
  {
  }

 }
}
