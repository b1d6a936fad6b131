/*
 * Keeps a history of price bars and, for each bar, works out long and short permission levels and
 * entry markers. A caller first feeds a bar through loadData, which appends a new bar, overwrites
 * the last bar when the same bar number repeats, or starts over when the number goes backwards. It
 * then calls kees with that bar number. kees combines a stochastic pair from StoPermLS, a longer
 * stochastic code from permls96C, an RSI difference from RSDIdiff and a log-return momentum from
 * computeKCDMomentum into a vote in PermissionBarV94, then applies the long and short marker rules
 * using swing pivots from a KSW instance that shares the same bar list. Intermediate values are
 * written onto each DataBar so later bars can read lagged values. Several groups of fields are
 * saved on the first call for a bar and restored on every repeat call, so intrabar updates
 * recompute from the same starting state.
 */
using System;
using System.Collections.Generic;

namespace CaltaDex
{
    /// <summary>
    /// Instances assume bar numbers arrive in increasing order, with repeats of the latest bar
    /// allowed; the RSI averages, MACD averages and snapshot fields all carry state from one call
    /// to the next.
    /// </summary>
    internal class KEES
    {
        // Public variables
        public float MACDvalue;
        public float RSIvalue;
        public float percK;
        public float percD;
        public float permK;
        public float permD;
        public bool outside_reversal;
        public bool outside_same;

        // Private/local variables
        bool OutsideReversalOn;
        bool OutsideSameOn;
        bool inRealTime;
        public int prevPermCode;
        bool PrevUpClose;
        bool PrevDownClose;
        
        /// <summary>
        /// Swing detector built over the same list as data; loadData builds a new one whenever it
        /// replaces the list, so the two keep seeing the same bars.
        /// </summary>
        KSW mKSW;

        /// <summary>
        /// Bar history indexed by barNum - 1. The helpers read lagged values such as lastHighPivot,
        /// permStoTDF, permKTM and the KEES_ fields that earlier calls wrote onto these bars.
        /// </summary>
        List<DataBar> data = new List<DataBar>();
        int barNum;

        // RequestOptions
        int PSlength;
        int PSMult;
        int FXEntryRule;
        int PullBackPeaks;
        int t3rdType;
        int t3rdMoves;
        int KPIPeak;
        int pivotSize;
        bool r3rdClass;
        bool reversal1stEntry;
        bool alternateSignals;
        bool KEESLong; // not used, directional preference

        /// <summary>
        /// Signal memory from the previous bar. kees reads and writes prevSig1L, prevSig2L,
        /// prevSig1S and prevSig2S, and the marker rules test those together with prevSig3L and
        /// prevSig3S to detect a first signal.
        /// </summary>
        bool prevBuy;
        bool prevLBuy;
        bool prevSBuy;
        bool prevSig1L;
        bool prevSig1S;
        bool prevSig2L;
        bool prevSig2S;
        bool prevSig3L;
        bool prevSig3S;
        bool prevLong2;
        bool prevShort2;
        bool prevUpMove;
        bool prevDownMove;
        bool prev2UpMove;
        bool prev2DownMove;
        bool prev3UpMove;
        bool prev3DownMove;
        bool prev4UpMove;
        bool prev4DownMove;
        bool prev5UpMove;
        bool prev5DownMove;
        bool prevPermLong;
        bool prevPermShort;
        bool prevLDiff;
        bool prevSDiff;
        bool prev2LDiff;
        bool prev2SDiff;
        bool prev3Lperm;
        bool prev23Lperm;
        bool prev3Sperm;
        bool prev23Sperm;
        /// <summary>
        /// Committed copies of the prev fields. kees fills them only on the first call for a new
        /// bar and restores the prev fields from them on every call, so repeated calls on one bar
        /// never see their own output.
        /// </summary>
        bool tempprevBuy;
        bool tempprevLBuy;
        bool tempprevSBuy;
        bool tempprevSig1L;
        bool tempprevSig1S;
        bool tempprevSig2L;
        bool tempprevSig2S;
        bool tempprevSig3L;
        bool tempprevSig3S;
        bool tempprevLong2;
        bool tempprevShort2;
        bool tempprevUpMove;
        bool tempprevDownMove;
        bool tempprev2UpMove;
        bool tempprev2DownMove;
        bool tempprev3UpMove;
        bool tempprev3DownMove;
        bool tempprev4UpMove;
        bool tempprev4DownMove;
        bool tempprev5UpMove;
        bool tempprev5DownMove;
        bool tempprevPermLong;
        bool tempprevPermShort;
        bool tempprevLDiff;
        bool tempprevSDiff;
        bool tempprev2LDiff;
        bool tempprev2SDiff;
        bool tempprev3Lperm;
        bool tempprev23Lperm;
        bool tempprev3Sperm;
        bool tempprev23Sperm;

        bool useInsides;

        /// <summary>
        /// EMA state for MACDdiff; callNum below 1 means the factors and averages have not been
        /// seeded yet.
        /// </summary>
        float fFactor;
        float sFactor;
        float avgFactor;
        float curMACD;
        float MACD;
        float fMACD;
        float sMACD;
        float callNum;
        /// <summary>
        /// Wilder-smoothed average gain and loss, updated by RSDIdiff only when it is called with
        /// onClose true.
        /// </summary>
        float upAvg;
        float downAvg;
        float prevKXPermK;
        float prev2KXPermK;
        float tempprevKXPermK;
        float tempprev2KXPermK;

        /// <summary>
        /// Gain and loss averages committed when RSDIdiff first sees a new bar number. lastRSIbar
        /// holds that bar number, and loadData resets it to 0 when it restarts the data.
        /// </summary>
        float prevUpAvg;
        float prevDownAvg;
        int lastRSIbar;

        /// <summary>
        /// Saved swing positions and close directions, stored only while CanStorePrev is true, so
        /// that every kees call on one bar starts from the state left by the previous bar.
        /// </summary>
        int PrevLastSwingHighPos;
        int PrevLastSwingLowPos;
        int LastBarCalculated;
        bool LastPrevUpClose;
        bool LastPrevDownClose;
        bool LastPrevUpMove;
        bool LastPrevDownMove;
        bool CanStorePrev;

        public string keesDebugString;
        public bool permStoLong;
        public bool permStoShort;

        bool upC;
        bool downC;
        bool Lperm1;
        bool Lperm2;
        bool Lperm3;
        bool Lbuy;
        /// <summary>
        /// hPeak and lPeak hold how many bars back the nearest KPIhigh and KPIlow lie, with 0
        /// meaning the current bar and -42 meaning none was found within the search limit.
        /// </summary>
        float hPeak;
        bool LSIG_81;
        bool Sperm1;
        bool Sperm2;
        bool Sperm3;
        bool Sbuy;
        float lPeak;
        bool SSIG_81;
        float fxRet;
        bool isInitSig;
        bool tBSret;
        bool newbar;
        int a13Solution;

        public bool UpC
        {
            get { return upC; }
            set { upC = value; }
        }

        public bool DownC
        {
            get { return downC; }
            set { downC = value; }
        }

        public bool lperm1
        {
            get { return Lperm1; }
            set { Lperm1 = value; }
        }

        public bool lperm2
        {
            get { return Lperm2; }
            set { Lperm2 = value; }
        }

        public bool lperm3
        {
            get { return Lperm3; }
            set { Lperm3 = value; }
        }

        public bool lbuy
        {
            get { return Lbuy; }
            set { Lbuy = value; }
        }

        /// <summary>
        /// Distance in bars to the nearest KPIhigh from the last kees call, or -42 when none was
        /// found.
        /// </summary>
        public float HPeak
        {
            get { return hPeak; }
            set { hPeak = value; }
        }

        public bool lSIG_81
        {
            get { return LSIG_81; }
            set { LSIG_81 = value; }
        }

        public bool sperm1
        {
            get { return Sperm1; }
            set { Sperm1 = value; }
        }

        public bool sperm2
        {
            get { return Sperm2; }
            set { Sperm2 = value; }
        }

        public bool sperm3
        {
            get { return Sperm3; }
            set { Sperm3 = value; }
        }

        public bool sbuy
        {
            get { return Sbuy; }
            set { Sbuy = value; }
        }

        /// <summary>
        /// Distance in bars to the nearest KPIlow from the last kees call, or -42 when none was
        /// found.
        /// </summary>
        public float LPeak
        {
            get { return lPeak; }
            set { lPeak = value; }
        }

        public bool sSIG_81
        {
            get { return SSIG_81; }
            set { SSIG_81 = value; }
        }

        public float FxRet
        {
            get { return fxRet; }
            set { fxRet = value; }
        }

        public bool IsInitSig
        {
            get { return isInitSig; }
            set { isInitSig = value; }
        }

        public bool TBSret
        {
            get { return tBSret; }
            set { tBSret = value; }
        }

        public bool Newbar
        {
            get { return newbar; }
            set { newbar = value; }
        }

        public int A13Solution
        {
            get { return a13Solution; }
            set { a13Solution = value; }
        }

        /// <summary>
        /// Stores the options, normalises the pull-back and third-class settings, and creates the
        /// swing detector over the still-empty data list.
        /// </summary>
        public KEES(int ps, int PermStoLen, int PermStoMult, int FXRule, bool r3rdCl, int PBP, bool inside, bool R1E, int type3, int moves3, bool altSigs, bool OutsideReversalOn, bool OutsideSameOn, bool OutsideRule)
        {
            this.OutsideReversalOn = OutsideReversalOn;
            this.OutsideSameOn = OutsideSameOn;

            pivotSize = ps;
            PSlength = PermStoLen;
            PSMult = PermStoMult;
            FXEntryRule = FXRule;
            r3rdClass = r3rdCl;
            PullBackPeaks = PBP;
            // Forces PullBackPeaks to be odd and at least 3 when odd: 4 becomes 5 and 1 becomes 3.
            // An even input is only incremented, so 0 becomes 1 and 2 becomes 3.
            if (((PullBackPeaks % 2) != 1))
            {
                PullBackPeaks = PullBackPeaks + 1;
            }
            else if (PullBackPeaks < 3)
            {
                PullBackPeaks = 3;
            }
            reversal1stEntry = R1E;
            alternateSignals = altSigs;
            t3rdType = type3;
            t3rdMoves = moves3;
            // Clamps t3rdType into 2..12; for example 1 becomes 2 and 20 becomes 12.
            if (t3rdType < 2)
            {
                t3rdType = 2;
            }
            else if (t3rdType > 12)
            {
                t3rdType = 12;
            }
            prevBuy = false;
            prevLBuy = false;
            prevSBuy = false;
            prevSig1L = false;
            prevSig1S = false;
            prevSig2L = false;
            prevSig2S = false;
            prevSig3L = false;
            prevSig3S = false;
            prevLong2 = false;
            prevShort2 = false;
            prevUpMove = false;
            prevDownMove = false;
            prev2UpMove = false;
            prev2DownMove = false;
            prev3UpMove = false;
            prev3DownMove = false;
            prev4UpMove = false;
            prev4DownMove = false;
            prev5UpMove = false;
            prev5DownMove = false;
            prevPermLong = false;
            prevPermShort = false;
            prevLDiff = false;
            prevSDiff = false;
            prev2LDiff = false;
            prev2SDiff = false;
            prev3Lperm = false;
            prev23Lperm = false;
            prev3Sperm = false;
            prev23Sperm = false;
            fFactor = 0.0F;
            sFactor = 0.0F;
            avgFactor = 0.0F;
            curMACD = 0.0F;
            MACD = 0.0F;
            fMACD = 0.0F;
            sMACD = 0.0F;
            callNum = 0.0F;
            upAvg = 0.0F;
            downAvg = 0.0F;
            prevKXPermK = 0.0F;
            prev2KXPermK = 0.0F;
            prevUpAvg = 0.0F;  // initalized, but also set to "last" 
            prevDownAvg = 0.0F; // initalized, but also set to "last"
            tempprevBuy = false;
            tempprevLBuy = false;
            tempprevSBuy = false;
            tempprevSig1L = false;
            tempprevSig1S = false;
            tempprevSig2L = false;
            tempprevSig2S = false;
            tempprevSig3L = false;
            tempprevSig3S = false;
            tempprevLong2 = false;
            tempprevShort2 = false;
            tempprevUpMove = false;
            tempprevDownMove = false;
            tempprev2UpMove = false;
            tempprev2DownMove = false;
            tempprev3UpMove = false;
            tempprev3DownMove = false;
            tempprev4UpMove = false;
            tempprev4DownMove = false;
            tempprev5UpMove = false;
            tempprev5DownMove = false;
            tempprevPermLong = false;
            tempprevPermShort = false;
            tempprevLDiff = false;
            tempprevSDiff = false;
            tempprev2LDiff = false;
            tempprev2SDiff = false;
            tempprev3Lperm = false;
            tempprev23Lperm = false;
            tempprev3Sperm = false;
            tempprev23Sperm = false;
            tempprevKXPermK = 0.0F;
            tempprev2KXPermK = 0.0F;

            // The list is passed by ref so the detector works on the same bars that loadData
            // fills.
            mKSW = new KSW(pivotSize, inside, ref data, OutsideRule);
            inRealTime = false;
            prevPermCode = 0;
            useInsides = inside;
        }

        /// <summary>
        /// Places one bar into the history and returns whether kees can be run for it. The first
        /// call must pass barNum 1; otherwise the else branches index the last element of an empty
        /// list and throw.
        /// </summary>
        public bool loadData(float open, float high, float low, float close, int barNum, int date)
        {
            bool bDataLoaded = false;

            // The very first bar is stored but reports false, since kees needs at least two bars.
            if (barNum == 1 && data.Count == 0)
            {
                // loadData (initial)
                data.Add(new DataBar(open, high, low, close, barNum));
                return bDataLoaded;
            }
            else if (data[data.Count - 1].BarNum == barNum)
            {
                // not new bar,  just reload the last bar with the new data
                data[data.Count - 1] = new DataBar(open, high, low, close, barNum);
                if (data[data.Count - 1].Open != open)
                    data[data.Count - 1].Open = open;
                if (data[data.Count - 1].High != high)
                    data[data.Count - 1].High = high;
                if (data[data.Count - 1].Low != low)
                    data[data.Count - 1].Low = low;
                if (data[data.Count - 1].Close != close)
                    data[data.Count - 1].Close = close;

                // A repeat of the latest bar number counts as a live update of the forming bar.
                inRealTime = true;
                return true;
            }
            else if (data[data.Count - 1].BarNum < barNum)
            {
                // this is a new bar, so load it
                data.Add(new DataBar(open, high, low, close, barNum));
                // A higher bar number appends even if numbers are skipped, so BarNum and list
                // position can then drift apart.
                return true;
            }
            else if (data[data.Count - 1].BarNum > barNum)
            {
                // this is an "update" loadData, restart the data
                data = new List<DataBar>();
                // A lower bar number discards the whole history and starts again from this bar.
                // The detector is rebuilt over the new list with the old OutsideRule, and the
                // counters that gate snapshots are zeroed so the next calls store fresh state.
                data.Add(new DataBar(open, high, low, close, barNum));
                mKSW = new KSW(pivotSize, useInsides, ref data, mKSW.OutsideRule);
                LastBarCalculated = 0;
                lastRSIbar = 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the full per-bar pipeline for barNum (1-based): bar relations, swing pivots,
        /// stochastic and RSI/momentum readings, the permission vote, the marker rules and the peak
        /// distances. Results go to public fields, properties and the current DataBar.
        /// runTextMarkers enables the swing update, the marker rules and the commit of RSI averages
        /// and signal memory. Returns true only once barNum exceeds 42.
        /// </summary>
        public bool kees(int barNum, int a13solution, bool runTextMarkers)
        {
            int i;
            int p = barNum - 2;
            int c = barNum - 1;
            int j;
            int k;
            bool CloseUpTL = false;
            bool CloseDown = false;
            bool prevInside = false;
            permStoLong = false;
            permStoShort = false;
            bool AbovePermStoLong = false;
            bool BelowPermStoShort = false;
            bool obtrueHighSwing = false;
            bool obtrueLowSwing = false;
            bool obtrueHighSwing_2 = false;
            bool obtrueLowSwing_2 = false;
            bool DeleteLast = false;
            bool bLong;
            bool bShort;
            bool v81_Lenter = false;
            bool v81_Senter = false;
            bool upClose = false;
            bool downClose = false;
            bool tempLperm1 = false;
            bool tempLperm2 = false;
            bool tempLperm3 = false;
            bool tempSperm1 = false;
            bool tempSperm2 = false;
            bool tempSperm3 = false;


            // Only the first marker-enabled call for a bar number commits state; later calls for
            // the same bar, or calls with runTextMarkers false, reuse what was committed.
            if (barNum > LastBarCalculated && runTextMarkers)
            {
                CanStorePrev = true;
                LastBarCalculated = barNum;

            }
            else
                CanStorePrev = false;

            // Saves the values left by the previous bar's final call before this bar overwrites
            // them.
            if (CanStorePrev)
            {
                LastPrevDownClose = PrevDownClose;
                LastPrevUpClose = PrevUpClose;
                tempprevSig1L = prevSig1L;
                tempprevSig2L = prevSig2L;
                tempprevSig1S = prevSig1S;
                tempprevSig2S = prevSig2S;
            }

            // Every call restarts from the committed values, so three live updates of one bar give
            // the same result as one.
            prevSig1L = tempprevSig1L;
            prevSig2L = tempprevSig2L;
            prevSig1S = tempprevSig1S;
            prevSig2S = tempprevSig2S;
            PrevDownClose = LastPrevDownClose;
            PrevUpClose = LastPrevUpClose;


            float rTDS = 0f;
            float rTDF = 0f;

            // newbar is false when the bar stored at index barNum - 1 carries a different BarNum.
            // In that case p and c step back one so they refer to the bars before it.
            newbar = (barNum == 1) || (barNum == data[barNum - 1].BarNum);
            if (!newbar)
            {
                p--;
                c--;
            }

            //need at least 2 bars to proceed
            if (p == -1)
                return false;

            // Skipped for bar 1; from bar 2 on, the current bar is compared with bar p.
            if (barNum > 1)
            {
                outside_reversal = isOutsideReversal(barNum);
                outside_same = isOutsideSame(barNum);

                // Inside bar: high not above and low not below the previous bar, recognised only
                // when useInsides is set.
                if (((data[barNum - 1].High <= data[p].High) && (data[barNum - 1].Low >= data[p].Low)) && useInsides)
                    prevInside = true;
                else
                    prevInside = false;

                if (data[barNum - 1].Close > data[barNum - 1].Open)
                    upClose = true;
                else
                    upClose = false;

                if (data[barNum - 1].Close < data[barNum - 1].Open)
                    downClose = true;
                else
                    downClose = false;

                // For a bar that closes exactly at its open, the direction is carried over from
                // the previous bar. A doji after an up-closing bar therefore still counts as
                // upClose.
                if (data[barNum - 1].Close == data[barNum - 1].Open)
                {
                    if (PrevUpClose == true)
                        upClose = true;
                    else
                        upClose = false;

                    if (PrevDownClose == true)
                        downClose = true;
                    else
                        downClose = false;
                }

                // CloseUpTL: higher high without a lower low. CloseDown: lower low without a
                // higher high. An outside bar (higher high and lower low) sets neither.
                if ((data[barNum - 1].High > data[p].High) && (data[barNum - 1].Low >= data[p].Low))
                    CloseUpTL = true;
                else
                    CloseUpTL = false;
                if ((data[barNum - 1].Low < data[p].Low) && (data[barNum - 1].High <= data[p].High))
                    CloseDown = true;
                else
                    CloseDown = false;

                // A strictly inside bar fails both tests above, so with useInsides set its
                // direction comes from the close instead.
                if ((data[barNum - 1].Low > data[p].Low) && (data[barNum - 1].High < data[p].High) && useInsides)
                {
                    if (upClose)
                        CloseUpTL = true;
                    if (downClose)
                        CloseDown = true;
                }
            }

            // Arguments bind by position: obtrueHighSwing receives KPIret, obtrueLowSwing receives
            // KPIret_2, obtrueHighSwing_2 receives KPIhPeak and obtrueLowSwing_2 receives
            // KPIhPeak_2.
            if (runTextMarkers)
                callKswing2(ref obtrueHighSwing, ref obtrueLowSwing, ref obtrueHighSwing_2, ref obtrueLowSwing_2, ref DeleteLast, barNum, ref mKSW);

            // Bring over the swing values, but call them false (turn them off)
            // but only clear out the ones that have been removed from the current bar (the last one, that we are now over-writing)

            if (data[p].KPIret)
            {
                // When the previous bar is a pivot, its own high or low becomes its last pivot
                // level, which KEES_vFX_SET then copies forward onto the current bar.
                if (data[p].KPIhPeak)
                    data[p].lastHighPivot = data[p].High;
                else
                    data[p].lastLowPivot = data[p].Low;
            }
            else
            {
                data[p].lastHighPivot = data[p].lastHighPivot;
                data[p].lastLowPivot = data[p].lastLowPivot;
            }

            // When the swing detector asks to delete the last pivot, this walks back from the bar
            // before c and clears the most recent pivot whose high/low side matches
            // obtrueHighSwing_2. It restores that bar's last pivot level from the bar before it.
            if (runTextMarkers && DeleteLast)
            {
                bool runthru = true;
                i = c - 1;
                while (runthru)
                {
                    // Both the regular and the _out pivot flags are checked on the same bar, so
                    // one pass can clear one of each.
                    if (data[i].KPIret && data[i].KPIhPeak == obtrueHighSwing_2)
                    {
                        data[i].KPIret = false;
                        if (data[i].KPIhPeak)
                        {
                            data[i].KPIhigh = false;
                            data[i].lastHighPivot = data[i - 1].lastHighPivot;
                        }
                        else if (data[i].KPIhPeak == false)
                        {
                            data[i].KPIlow = false;
                            data[i].lastLowPivot = data[i - 1].lastLowPivot;
                        }
                        runthru = false;
                    }
                    if (data[i].KPIret_out && data[i].KPIhPeak_out == obtrueHighSwing_2)
                    {
                        data[i].KPIret_out = false;
                        if (data[i].KPIhPeak_out)
                        {
                            data[i].KPIhigh = false;
                            data[i].lastHighPivot = data[i - 1].lastHighPivot;
                        }
                        else if (data[i].KPIhPeak_out == false)
                        {
                            data[i].KPIlow = false;
                            data[i].lastLowPivot = data[i - 1].lastLowPivot;
                        }
                        runthru = false;
                    }
                    // The walk stops at index 0 even when no matching pivot was found.
                    if (i <= 0)
                        runthru = false;
                    i--;
                }
            }

            // TDI perm
            AbovePermStoLong = false;
            BelowPermStoShort = false;
            // Computes the 21-bar stochastic pair, returning the fast line in rTDF and the slow
            // line in rTDS, and stores both on the current bar.
            AbovePermStoLong = StoPermLS(21, 1, ref rTDS, ref rTDF, data[barNum - 1].High, data[barNum - 1].Low, data[barNum - 1].Close, newbar, barNum);

            // Code from the longer stochastic: 1 or 2 lean long, -1 or -2 lean short, 0 means the
            // two averages are equal, and -42 means too few bars, which leaves both flags false.
            int permStoCODE = permls96C(PSlength, PSMult, data[barNum - 1].High, data[barNum - 1].Low, data[barNum - 1].Close, newbar, barNum);
            permStoLong = false;
            permStoShort = false;

            int up = 85;
            int down = 15;
            int maxDiff = 2;

            // Example: code 2 gives permStoLong and code -1 gives permStoShort. Only code 0 falls
            // through to the previous bar's averages, where the checks run in order and the first
            // match wins.
            if (permStoCODE > 0 && permStoCODE < 5)
                permStoLong = true;
            else if (permStoCODE < 0 && permStoCODE > -5)
                permStoShort = true;
            else if (permStoCODE == 0)
            {
                // Extended zone checks first since these win out - Lime/Red can win over Lime/White or Red/White
                // Long: Avg DF > AvgDS && AvgDF <= 85  
                if ((data[p].permStoAvgDF > data[p].permStoAvgDS) && (data[p].permStoAvgDF <= up))
                    permStoLong = true;
                // Long: Avg DF > AvgDS && AvgDF - AvgDS >= maxdiff
                else if ((data[p].permStoAvgDF > data[p].permStoAvgDS) && (data[p].permStoAvgDF - data[p].permStoAvgDS >= maxDiff))
                    permStoLong = true;
                // Long: Avg DF < AvgDS && |AvgDF - AvgDS| < 2 && AvgDS < 15 && AvgDF < 15       
                else if ((data[p].permStoAvgDF <= data[p].permStoAvgDS) && (Math.Abs(data[p].permStoAvgDF - data[p].permStoAvgDS) < maxDiff) && (data[p].permStoAvgDS < down) && (data[p].permStoAvgDF < down))
                    permStoLong = true;
                // Long: AvgDF == AvgDS && AvgDF < AvgDS (previous bar)  
                else if ((data[p].permStoAvgDF == data[p].permStoAvgDS) && (data[p - 1].permStoAvgDF < data[p - 1].permStoAvgDS))
                    permStoLong = true;
                else if ((data[p].permStoAvgDF < data[p].permStoAvgDS) && (data[p].permStoAvgDF >= down))
                    permStoShort = true;
                // Short: Avg DF < AvgDS && AvgDF - AvgDS >= maxdiff
                else if ((data[p].permStoAvgDF < data[p].permStoAvgDS) && (data[p].permStoAvgDS - data[p].permStoAvgDF >= maxDiff))
                    permStoShort = true;
                // Short: Avg DF >= AvgDS && |AvgDF - AvgDS| < 2 && AvgDS > 85 && AvgDF > 85       
                else if ((data[p].permStoAvgDF >= data[p].permStoAvgDS) && (Math.Abs(data[p].permStoAvgDF - data[p].permStoAvgDS) < maxDiff) && (data[p].permStoAvgDS > up) && (data[p].permStoAvgDF > up))
                    permStoShort = true;
                // Short: AvgDF == AvgDS && AvgDF > AvgDS (previous bar)   
                else if ((data[p].permStoAvgDF == data[p].permStoAvgDS) && (data[p - 1].permStoAvgDF > data[p - 1].permStoAvgDS))
                    permStoShort = true;
            }

            // Exactly one of these becomes true. With rTDF 62 and rTDS 58 the bar is
            // AbovePermStoLong; when the two lines are equal it counts as BelowPermStoShort.
            AbovePermStoLong = false;
            BelowPermStoShort = false;
            if (rTDF > rTDS)
                AbovePermStoLong = true;
            else
                BelowPermStoShort = true;

            // Copies the pivot levels, last FX value, last long/short bar numbers and counts from
            // the previous bar onto the current one, so each bar carries the latest values.
            data[barNum - 1].KEES_vFX_SET(obtrueHighSwing, obtrueHighSwing_2, DeleteLast, obtrueLowSwing, obtrueLowSwing_2,
                                          data[p].lastHighPivot, data[p].lastLowPivot, v81_Lenter, v81_Senter,
                                          data[p].lastFX, data[p].lastLongBar, data[p].lastShortBar, data[p].longCount, data[p].shortCount);

            // 8-bar RSI minus its 8-bar average; the smoothed averages are committed only when
            // runTextMarkers is true.
            float rRSI = RSDIdiff(8, 8, newbar, runTextMarkers, barNum);
            // Momentum with short cycle 12, long cycle 26, sensitivity 50, percent 90 and a 1.75
            // standard-deviation peak factor; the value is 0 until bar 48.
            float CDMOM = computeKCDMomentum(barNum, 12, 26, 50, 90, 1.75, ref data);

            tempLperm1 = false;
            tempLperm2 = false;
            tempLperm3 = false;

            tempSperm1 = false;
            tempSperm2 = false;
            tempSperm3 = false;

            bLong = false;
            bShort = false;

            // Maps the vote to levels: 1 and 2 are long (full and hollow), -1 and -2 are short,
            // and 0 sets nothing.
            int permissionCode = PermissionBarV94(AbovePermStoLong, BelowPermStoShort, permStoLong, permStoShort, CDMOM, rRSI);


            switch (permissionCode)
            {
                case 1:
                    tempLperm1 = true;
                    bLong = true;
                    break;
                case 2:
                    bLong = true;
                    tempLperm2 = true;
                    break;
                case -1:
                    tempSperm1 = true;
                    bShort = true;
                    break;
                case -2:
                    bShort = true;
                    tempSperm2 = true;
                    break;
            }

            Lbuy = false;
            Sbuy = false;
            LSIG_81 = false;
            SSIG_81 = false;

            // Set debugger vars
            upC = upClose;
            Lperm1 = tempLperm1;
            Lperm2 = tempLperm2;
            Lperm3 = tempLperm3;
            downC = downClose;
            Sperm1 = tempSperm1;
            Sperm2 = tempSperm2;
            Sperm3 = tempSperm3;

            LSIG_81 = false;
            SSIG_81 = false;

            // The marker rules can set Lbuy, Sbuy and the SIG_81 flags; without runTextMarkers
            // they stay false.
            if (runTextMarkers)
            {
                runLongTextMarkerRules(bLong, tempLperm1, tempLperm2, CloseUpTL, upClose, prevInside, ref v81_Lenter, ref Lbuy, ref LSIG_81, barNum);
                runShortTextMarkerRules(bShort, tempSperm1, tempSperm2, CloseDown, downClose, prevInside, ref v81_Senter, ref Sbuy, ref SSIG_81, barNum);
            }
            // Stores this bar's marker flags so later bars' backward scans in the marker rules can
            // see them.
            data[barNum - 1].KEES_vFX_SET_81(LSIG_81, SSIG_81);

            if (bLong && bShort)
            {
                Lbuy = false;
                Sbuy = false;
            }

            // Scans back from the current bar for the nearest KPIhigh and KPIlow. Example: barNum
            // 50 with a KPIhigh at index 46 gives hPeak = 50 - 46 - 1 = 3.
            hPeak = -42;
            lPeak = -42;
            bool runLoop = true;
            j = 0;
            k = barNum - 1;
            while (runLoop)
            {
                if (data[k].KPIhigh && hPeak == -42)
                    hPeak = barNum - k - 1;
                if (data[k].KPIlow && lPeak == -42)
                    lPeak = barNum - k - 1;

                // The scan ends when both are found, at index 0, or after (PSlength * PSMult) + 24
                // bars. For PSlength 14 and PSMult 3 that is 66 bars; whatever was not found stays
                // at -42.
                if (hPeak != -42 && lPeak != -42)
                    runLoop = false;
                else if (j >= (PSlength * PSMult) + 23 || k <= 0)
                    runLoop = false;

                k--;
                j++;
            }

            if (runTextMarkers)
            {
                // Signal class 1 needs full long permission, a buy and an up close. Class 2 needs
                // hollow permission without full; these are restored as the previous-bar memory on
                // the next bar.
                prevSig1L = (tempLperm1 && Lbuy) && upClose;
                prevSig2L = (tempLperm1 == false && tempLperm2 && Lbuy) && upClose;
                prevSig1S = (tempSperm1 && Sbuy) && downClose;
                prevSig2S = (tempSperm1 == false && tempSperm2 && Sbuy) && downClose;
            }
            // Kept so the next bar can inherit a direction if it closes at its open; the snapshot
            // above rolls it back on repeat calls.
            PrevDownClose = downClose;
            PrevUpClose = upClose;

            // The first 42 bars are treated as warm-up.
            return (barNum > 42);
        }

        /// <summary>
        /// Returns the MACD histogram: the fast EMA minus the slow EMA, less an EMA of that
        /// difference. State lives in fields, so one instance serves one series.
        /// </summary>
        float MACDdiff(int fBars, int sBars, int barsInAvg, float close)
        {
            float retVal = 0.0F;

            // initialize the constants and averages
            if (callNum < 1.0F)
            {
                // The first call seeds both EMAs with the close and returns 0. Factors follow
                // 2/(n+1), so 12 bars gives about 0.1538 and 26 bars about 0.0741.
                fFactor = 2f / (fBars + 1);
                sFactor = 2f / (sBars + 1);
                avgFactor = 2f / (barsInAvg + 1);
                fMACD = close;
                sMACD = close;
                curMACD = 0.0F;
                MACD = 0.0F;
                callNum = 2.0F;
            }
            else
            {
                fMACD = (fFactor * close) + ((1.0F - fFactor) * fMACD);
                sMACD = (sFactor * close) + ((1.0F - sFactor) * sMACD);
                curMACD = fMACD - sMACD;
                MACD = (avgFactor * curMACD) + ((1.0F - avgFactor) * MACD);
            }
            retVal = curMACD - MACD;

            return retVal;
        }

        /// <summary>
        /// Returns the current RSI minus the average of the last barsInAvg RSI values, storing the
        /// RSI on the bar. Average gain and loss use Wilder smoothing once barsInRSDI + 1 bars
        /// exist, and a plain average before that.
        /// </summary>
        float RSDIdiff(int barsInRSDI, int barsInAvg, bool newbar, bool onClose, int barNum)
        {
            float retVal;
            int i;
            int k = barNum;
            float upSum = 0.0F;
            float downSum = 0.0F;
            float curUpAvg = 0.0F;
            float curDownAvg = 0.0F;
            float RSIval = 0.0F;
            float newAvg = 0.0F;
            float diff = 0.0F;

            // First call for a new bar: the averages left by the previous bar become the starting
            // point, and every call for this bar reloads them.
            if (barNum > lastRSIbar)
            {
                lastRSIbar = barNum;
                prevUpAvg = upAvg;
                prevDownAvg = downAvg;
            }

            upAvg = prevUpAvg;
            downAvg = prevDownAvg;

            // must have an initial average (5, 8, 14, etc)
            int numBars1 = Math.Min(barNum, barsInRSDI + 1);
            // numBars1 counts closes available for the initial average, capped at barsInRSDI + 1;
            // with fewer than two closes the averages stay 0.
            if (numBars1 > 1)
            {
                // if we don't have enough values initially, then fill-in the initial values
                if (numBars1 < barsInRSDI + 1)
                {
                    // Seed phase. For barNum 5 and barsInRSDI 8, numBars1 is 5 and the four
                    // changes between indices 0..4 are summed and divided by 4.
                    i = k - numBars1;
                    while (i != k - 1)
                    {
                        diff = data[i + 1].Close - data[i].Close;
                        if (diff > 0.0F)
                            upSum += diff;
                        else
                            downSum += -diff;

                        i++;
                    }
                    curUpAvg = upSum / (numBars1 - 1);
                    curDownAvg = downSum / (numBars1 - 1);
                }
                else    // else this is a perterbation of the data bars
                {
                    // Smoothing phase with only the latest change. With barsInRSDI 8, upAvg 1.0,
                    // downAvg 0.5 and a change of +0.8: up becomes (7 + 0.8)/8 = 0.975 and down
                    // becomes 3.5/8 = 0.4375. A zero change takes the else branch and only decays
                    // both.
                    diff = data[k - 1].Close - data[k - 2].Close;
                    if (diff > 0.0F)
                    {
                        curUpAvg = (upAvg * (barsInRSDI - 1) + diff) / barsInRSDI;
                        curDownAvg = downAvg * (barsInRSDI - 1) / barsInRSDI;
                    }
                    else
                    {
                        curUpAvg = upAvg * (barsInRSDI - 1) / barsInRSDI;
                        curDownAvg = (downAvg * (barsInRSDI - 1) - diff) / barsInRSDI;
                    }
                }
            }

            // With no gains and no losses the RSI is set to 0 rather than dividing by zero.
            if (curUpAvg + curDownAvg == 0)
                RSIval = 0.0F;
            else
                RSIval = 100 * curUpAvg / (curUpAvg + curDownAvg);

            data[barNum - 1].RSIval = RSIval;

            // sum up the RSI values
            numBars1 = Math.Min(barNum - 1, barsInAvg);
            // Averages the stored RSI values of the last min(barNum - 1, barsInAvg) bars,
            // including the current one; at barNum 2 only the current value is used.
            i = barNum - numBars1;
            while (i != barNum)
            {
                newAvg += data[i].RSIval;
                i++;
            }
            newAvg = newAvg / numBars1;

            // update the values (if on close)
            if (onClose == true)
            {
                // Committing only on close keeps intrabar calls from advancing the smoothing.
                upAvg = curUpAvg;
                downAvg = curDownAvg;
            }

            retVal = RSIval - newAvg;
            return retVal;
        }

        /// <summary>
        /// Computes a stochastic over length * x bars, a 3-point fast line and a 3-point slow line
        /// sampled every x bars, and stores stoK, TDF and TDS on the current bar. Returns the fast
        /// and slow lines through rTDF and rTDS.
        /// </summary>
        bool StoPermLS(int length, int x, ref float rTDS, ref float rTDF, float high, float low, float close, bool newbar, int barNum)
        {
            int i;
            int c = barNum - 1;
            if (newbar == false)
                c--;

            // k prior bars are scanned, with the current high and low as starting values. For
            // barNum 30, length 21 and x 1, k is 20, so the range covers 21 bars.
            int k = Math.Min(length * x - 1, barNum - 1 - 1);

            float L = low;
            float H = high;

            // get the high and low for the range for stoK
            i = c - k;
            while (i != c) // do only the "length" needed
            {

                if (data[i].Low < L)
                    L = data[i].Low;
                if (data[i].High > H)
                    H = data[i].High;

                i++;
            }

            // Current calc
            float Range = H - L;
            // stoK is where the close sits in the range, 0..100; a flat range gives 0.
            float stoK = (Range == 0) ? 0 : 100 * (close - L) / Range;  //moving range

            float TDS = stoK;
            float TDF = stoK;

            data[barNum - 1].stoKTM = stoK;

            // fast TDI (3, 3, 7)
            if (barNum - 1 >= x && barNum - 1 > 4)
            {
                // From bar 6 on (with x 1), TDF averages stoK now and x and 2x bars back, and TDS
                // averages TDF with the TDF values stored on those same bars.
                i = barNum - 1 - x;
                int m = barNum - 1 - x * 2;
                TDF = (stoK + data[i].stoKTM + data[m].stoKTM) / 3f;
                TDS = (TDF + data[i].TDF + data[m].TDF) / 3f;
            }

            rTDS = TDS;
            rTDF = TDF;

            data[barNum - 1].KEES_vFX_SET_TD(TDF, TDS);
            // True when both lines are above 85 and within 2, when the slow line is below 15 with
            // the fast line more than 2 above it, or when the fast line is at least 15 and not
            // below the slow one. Example: TDF 40 with TDS 35 gives true.
            if (rTDF > 85 && rTDS > 85 && Math.Abs(rTDF-rTDS) < 2)
                return true;
            else if ( rTDS < 15 && rTDF-rTDS > 2)
                return true;
            else if (rTDF >= 15 && rTDF >= rTDS)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same range stochastic as StoPermLS, but the fast and slow lines are built from the
        /// permStoTDF and permStoTDS values of earlier bars, then smoothed again. The smoothed pair
        /// is returned through ravgDS and ravgDF.
        /// </summary>
        bool KPermLS(int length, int x, ref float ravgDS, ref float ravgDF, float high, float low, float close, bool newbar, int barNum)
        {
            int i;
            int c = barNum - 1;
            if (newbar == false)
                c--;

            int k = Math.Min(length * x - 1, barNum - 1 - 1);

            float L = low;
            float H = high;

            // get the high and low for the range for stoK
            i = c - k;
            while (i != c) // do only the "length" needed
            {

                if (data[i].Low < L)
                    L = data[i].Low;
                if (data[i].High > H)
                    H = data[i].High;

                i++;
            }

            // Current calc
            float Range = H - L;
            float stoK = (Range == 0) ? 0 : 100 * (close - L) / Range;  //moving range

            float TDS = stoK;
            float TDF = stoK;
            float avgDS = 0;
            float avgDF = 0;

            // fast TDI (3, 3, 7)
            if (barNum - 1 > 3)
            {
                if (barNum - 1 > x)
                {
                    i = barNum - 1 - x;
                    TDF = (stoK + data[i].permStoTDF) / 2f;
                    TDS = ((data[i].permStoTDS * 4) + stoK + data[i].permStoTDF) / 6f;
                }

                // A 1-2-2-1 weighted mean of the current value and the three prior bars, divided
                // by 6. It reads indices down to barNum - 4, which the barNum - 1 > 3 guard keeps
                // valid.
                int N = barNum - 1 - 1;
                avgDS = (TDS + 2 * (data[N].permStoTDS + data[N - 1].permStoTDS) + data[N - 2].permStoTDS) / 6;
                avgDF = (TDF + 2 * (data[N].permStoTDF + data[N - 1].permStoTDF) + data[N - 2].permStoTDF) / 6;
            }

            ravgDS = avgDS;
            ravgDF = avgDF;

            data[barNum - 1].KEES_vFX_SET_permStoTD(TDF, TDS);
            if (avgDF > 85 && avgDS > 85 && Math.Abs(avgDF - avgDS) < 2)
                return true;
            else if (avgDS < 15 && avgDF - avgDS > 2)
                return true;
            else if (avgDF >= 15 && avgDF >= avgDS)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sets the permission-class flags from the stochastic and longer-stochastic flags plus the
        /// signs of a MACD and an RSI reading. Flags are only ever set true, so callers must clear
        /// them first. a13Solution values other than 0, 1 or 2, or both perm flags true, set
        /// nothing.
        /// </summary>
        void FindPermissionClass(ref bool perm1L, ref bool perm2L, ref bool perm3L, ref bool perm1S, ref bool perm2S, ref bool perm3S, bool StoLong, bool StoShort, bool permStoLong, bool permStoShort, float rMACD, float rRSI, int a13Solution)
        {
            if (a13Solution == 0 || a13Solution == 2)
            {
                if (permStoLong && !permStoShort)
                {
                    // The non-short-circuit | evaluates both sides; either a positive reading or a
                    // long stochastic gives class 1. A short stochastic can set perm3S at the same
                    // time.
                    if ((rMACD > 0 || rRSI > 0) | StoLong)
                        perm1L = true;
                    if (StoShort)
                        perm3S = true;
                }
                else if (permStoShort && !permStoLong)
                {
                    if ((rMACD < 0 || rRSI < 0) | StoShort)
                        perm1S = true;
                    if (StoLong)
                        perm3L = true;
                }
                else if (!permStoShort && !permStoLong)
                {
                    // With neither perm flag, MACD and RSI agreeing decide class 2. When they
                    // disagree the stochastic decides, and a zero reading in either sets nothing.
                    if (rMACD > 0)
                    {
                        if (rRSI > 0)
                            perm2L = true;
                        else if (rRSI < 0)
                        {
                            if (StoLong)
                                perm2L = true;
                            else if (StoShort)
                                perm2S = true;
                        }
                    }
                    else if (rMACD < 0)
                    {
                        if (rRSI < 0)
                            perm2S = true;
                        else if (rRSI > 0)
                        {
                            if (StoShort)
                                perm2S = true;
                            else if (StoLong)
                                perm2L = true;
                        }
                    }
                }
            }
            else if (a13Solution == 1)
            {
                // In mode 1 MACD and RSI must agree with the perm side, or be rescued by the
                // stochastic, to give class 1; otherwise the opposite side gets class 3.
                if (permStoLong && !permStoShort)
                {
                    if (rMACD > 0)
                    {
                        if (rRSI > 0)
                            perm1L = true;
                        else if (rRSI < 0)
                        {
                            if (StoLong)
                                perm1L = true;
                            else if (StoShort)
                                perm3S = true;
                        }
                    }
                    else if (rMACD < 0)
                    {
                        if (rRSI < 0)
                            perm3S = true;
                        else if (rRSI > 0)
                        {
                            if (StoShort)
                                perm3S = true;
                            else if (StoLong)
                                perm1L = true;
                        }
                    }
                }
                else if (permStoShort && !permStoLong)
                {
                    if (rMACD > 0)
                    {
                        if (rRSI > 0)
                            perm3L = true;
                        else if (rRSI < 0)
                        {
                            if (StoLong)
                                perm3L = true;
                            else if (StoShort)
                                perm1S = true;
                        }
                    }
                    else if (rMACD < 0)
                    {
                        if (rRSI < 0)
                            perm1S = true;
                        else if (rRSI > 0)
                        {
                            if (StoShort)
                                perm1S = true;
                            else if (StoLong)
                                perm3L = true;
                        }
                    }
                }
                else if (!permStoShort && !permStoLong)
                {
                    if (rMACD > 0)
                    {
                        if (rRSI > 0)
                            perm2L = true;
                        else if (rRSI < 0)
                        {
                            if (StoLong)
                                perm2L = true;
                            else if (StoShort)
                                perm2S = true;
                        }
                    }
                    else if (rMACD < 0)
                    {
                        if (rRSI < 0)
                            perm2S = true;
                        else if (rRSI > 0)
                        {
                            if (StoShort)
                                perm2S = true;
                            else if (StoLong)
                                perm2L = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts three votes: the stochastic side, the momentum sign (zero counts long) and the
        /// RSI sign (zero votes for neither). Two long votes give 1 when permStoLong is set and 2
        /// otherwise; two short votes give -1 or -2. Example: StoLong, momentum -0.3 and RSI 1.2
        /// give two long votes, so the result is 1 or 2. Only one vote each plus a zero RSI returns
        /// 0.
        /// </summary>
        int PermissionBarV94(bool StoLong, bool StoShort, bool permStoLong, bool permStoShort, float KCD_MOM, float RSI)
        {
            int longCount = 0;
            int shortCount = 0;

            if (StoLong)
                longCount++;
            if (StoShort)
                shortCount++;

            if (KCD_MOM >= 0)
                longCount++;
            if (KCD_MOM < 0)
                shortCount++;

            if (RSI > 0)
                longCount++;
            if (RSI < 0)
                shortCount++;

            if (longCount >= 2)
            {
                if (permStoLong) return 1;  // full lime bar
                else return 2;              // hollow lime bar
            }

            if (shortCount >= 2)
            {
                if (permStoShort) return -1;    // full red bar
                else return -2;                 // hollow red bar    
            }

            return 0;
        }

        /// <summary>
        /// Counts true moves from the newest back and succeeds once t3rdMoves have been counted at
        /// a position j that last6bar reaches. Example: t3rdType 4, t3rdMoves 2, moves
        /// true,false,true and last6bar 3: the count hits 2 at j 3 and 3 &gt;= 3, so it returns
        /// true.
        /// </summary>
        bool thirdClassStructure(bool move, bool move1prev, bool move2prev, bool move3prev, bool move4prev, int last6bar)
        {
            bool[] moveArr = { move, move1prev, move2prev, move3prev, move4prev };
            int movesMade = 0;

            for (int j = 1; j < t3rdType; j++)
            {
                if (moveArr[j - 1])
                {
                    movesMade++;
                    if (movesMade >= t3rdMoves && last6bar >= j)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the swing detector on the current index and reports up to two pivots through the
        /// ref flags. It may also mark a pivot directly on an earlier bar. The detector's last
        /// swing positions are rolled back to the committed values first, so repeat calls for one
        /// bar start alike.
        /// </summary>
        void callKswing2(ref bool KPIret, ref bool KPIret_2, ref bool KPIhPeak, ref bool KPIhPeak_2, ref bool DeleteLast, int barNum, ref KSW mKSW)
        {
            if (CanStorePrev)
            {
                PrevLastSwingHighPos = mKSW.LastSwingHighPos;
                PrevLastSwingLowPos = mKSW.LastSwingLowPos;
            }

            mKSW.LastSwingHighPos = PrevLastSwingHighPos;
            mKSW.LastSwingLowPos = PrevLastSwingLowPos;

            // Outputs change only when the detector reports a pivot; otherwise the caller's false
            // values and DeleteLast stay as they were.
            if (mKSW.runBrivovikSwing(barNum - 1)) //full kSwing
            {
                switch (mKSW.peakCode)
                {
                    case 1: //highPeak with no override
                        KPIret = true;
                        KPIhPeak = true;
                        KPIret_2 = false;
                        KPIhPeak_2 = false;
                        break;
                    case -1: //lowPeak with no override
                        KPIret = true;
                        KPIhPeak = false;
                        KPIret_2 = false;
                        KPIhPeak_2 = false;
                        break;
                    case 2: //two peaks with 1st = low
                        // When both new swing positions are the current bar, it reports a low then
                        // a high on this bar. Otherwise it reports a high here and marks the low
                        // on the earlier bar at NewSwingLowPos.
                        if (mKSW.NewSwingHighPos == (barNum - 1) && mKSW.NewSwingLowPos == (barNum - 1))
                        {  //override, the KPI implied a high and a low on the same bar
                            KPIret = true;
                            KPIhPeak = false;
                            KPIret_2 = true;
                            KPIhPeak_2 = true;
                        }
                        else
                        {
                            KPIret = true;
                            KPIhPeak = true;
                            data[mKSW.NewSwingLowPos].KPIlow = true;
                        }
                        break;
                    // Mirror of case 2: both pivots on this bar are reported high then low;
                    // otherwise a low is reported here and the high is marked at NewSwingHighPos.
                    case -2: //two peaks with 1st = high
                        if (mKSW.NewSwingHighPos == (barNum - 1) && mKSW.NewSwingLowPos == (barNum - 1))
                        {  //override, the KPI implied a high and a low on the same bar
                            KPIret = true;
                            KPIhPeak = true;
                            KPIret_2 = true;
                            KPIhPeak_2 = false;
                        }
                        else
                        { 
                            KPIret = true;
                            KPIhPeak = false;
                            data[mKSW.NewSwingHighPos].KPIhigh = true;
                        }
                        break;
                    // Codes 3 and -3 report two pivots on this bar and also mark the opposite
                    // pivot on the previous bar.
                    case 3:
                        KPIret = true;
                        KPIhPeak = true;
                        KPIret_2 = true;
                        KPIhPeak_2 = false;
                        data[barNum - 2].KPIlow = true;
                        break;
                    case -3:
                        KPIret = true;
                        KPIhPeak = false;
                        KPIret_2 = true;
                        KPIhPeak_2 = true;
                        data[barNum - 2].KPIhigh = true;
                        break;
                }
                // Copied only when a pivot was reported, even for peak codes the switch does not
                // handle.
                DeleteLast = mKSW.DeleteLast;
            }
        }


        /// <summary>
        /// True from bar 4 on when the previous bar is a HighPeak and the current bar classifies as
        /// -3, or is a LowPeak and the current bar classifies as 3. It is false when the previous
        /// bar is also the other kind of peak with a same-side code (-3/-4 or 3/4) from
        /// classifyBar(barNum - 2).
        /// </summary>
        bool isOutsideReversal(int barNum)
        {
            if (barNum > 3)
            {
                if ((data[barNum - 2].HighPeak) && mKSW.classifyBar(barNum - 1) == -3)
                {
                    if (data[barNum - 2].LowPeak && mKSW.classifyBar(barNum - 2) == -3)
                        return false;
                    if (data[barNum - 2].LowPeak && mKSW.classifyBar(barNum - 2) == -4)
                        return false;
                    return true;
                }
                else if ((data[barNum - 2].LowPeak) && mKSW.classifyBar(barNum - 1) == 3)
                {
                    if (data[barNum - 2].HighPeak && mKSW.classifyBar(barNum - 2) == 3)
                        return false;
                    if (data[barNum - 2].HighPeak && mKSW.classifyBar(barNum - 2) == 4)
                        return false;
                    return true;
                }
                return false;
            }
            return false;


        }

        /// <summary>
        /// Same structure as isOutsideReversal with the current-bar codes swapped: a HighPeak
        /// followed by code 3, or a LowPeak followed by code -3.
        /// </summary>
        bool isOutsideSame(int barNum)
        {
            if (barNum > 3)
            {
                if ((data[barNum - 2].HighPeak) && mKSW.classifyBar(barNum - 1) == 3)
                {
                    if (data[barNum - 2].LowPeak && mKSW.classifyBar(barNum - 2) == -3)
                        return false;
                    if (data[barNum - 2].LowPeak && mKSW.classifyBar(barNum - 2) == -4)
                        return false;
                    return true;
                }
                else if ((data[barNum - 2].LowPeak) && mKSW.classifyBar(barNum - 1) == -3)
                {
                    if (data[barNum - 2].HighPeak && mKSW.classifyBar(barNum - 2) == 3)
                        return false;
                    if (data[barNum - 2].HighPeak && mKSW.classifyBar(barNum - 2) == 4)
                        return false;
                    return true;
                }
                return false;
            }
            return false;

        }

		/// <summary>
		/// Builds a volatility-scaled momentum in stages that switch on at bars 2, 9, 39, 48 and
		/// 68, and writes every stage's value onto the bar so later bars can form windowed sums
		/// from stored values. Stages not yet reached stay 0. Returns the detrended value KXKCD;
		/// maxVal is stored but not returned.
		/// </summary>
		internal static float computeKCDMomentum(int barNum, int sCycle, int lCycle, int sensitivity, int percent, double peakStdDev, ref List<DataBar> d)
        {
            float Log1 = 0f;
            float Log1High = 0f;
            float Log1Low = 0f;
            float mSMA = 0f;
            float accel = 0f;
            float KSDIup = 0f;
            float KSDIdown = 0f;
            float KXPO = 0f;
            float KXKCD = 0f;
            float absKXKCD = 0f;
            float mMA = 0f;
            float maxVal = 0f;
            float stdDevOnKXKCD = 0f;
            float avgAbslValue = 0f;

            int max;
            int loop;

            int x = barNum - 1;	// barNum is 1 based
            int y = barNum - 2;
            int z = barNum - 3;



            if (barNum > 1)
            {
                // Log1 = Log(C / C(1));
                Log1 = (float)Math.Log(d[barNum - 1].Close / d[y].Close);

                // From bar 9 on, the mean and the population standard deviation (divided by 9) of
                // the log return over the last 9 bars are computed from this bar plus 8 stored
                // values.
                if (barNum > 8)
                {
                    // mSMA = Average(Log1, 9);
                    mSMA = Log1;
                    for (int i = x - 8; i != x; i++)
                        mSMA += d[i].KEES_lnClose;
                    mSMA = mSMA / 9;

                    // mStdDev = StdDev(Log1, 9);
                    mMA += (float)Math.Pow((Log1 - mSMA), 2);
                    for (int i = x - 8; i != x; i++)
                        mMA += (float)Math.Pow((d[i].KEES_lnClose - mSMA), 2);
                    mMA = (float)Math.Sqrt(mMA / 9d);

                    // if barsback > 38
                    if (barNum > 38)
                    {
                        // From bar 39 on, with cycles 12 and 26 at barNum 100, j runs 12..26 while
                        // loop walks indices 87 down to 73, comparing today's high and low with
                        // each older bar, scaled by sqrt(j).
                        max = Math.Min(lCycle, barNum - 1);
                        loop = x - sCycle;
                        for (int j = sCycle; j <= max; j++)
                        {
                            float tempUp = (float)(Math.Log(d[barNum - 1].High / d[loop].Low) / Math.Sqrt(j));
                            // Both maxima start at 0, so a range that only falls (or only rises)
                            // contributes 0 rather than a negative value.
                            if (tempUp > Log1High)
                                Log1High = tempUp;

                            float tempDown = (float)(Math.Log(d[loop].High / d[barNum - 1].Low) / Math.Sqrt(j));
                            if (tempDown > Log1Low)
                                Log1Low = tempDown;

                            loop = loop - 1;
                        }

                        // Averages this bar's 9-bar deviation with the 29 stored on earlier bars,
                        // 30 values in all, to scale the ranges.
                        accel = mMA;

                        for (int k = x-29; k != x; k++)
                            accel += d[k].KEES_stdDev9;

                        accel = (accel / 30);

                        // With a zero average deviation the previous bar's values are reused to
                        // avoid dividing by zero.
                        if (accel != 0)
                        {
                            KSDIup = Log1High / accel;
                            KSDIdown = Log1Low / accel;
                        }
                        else
                        {
                            KSDIup = d[y].KEES_KSDIup;
                            KSDIdown = d[y].KEES_KSDIdown;
                        }

                        // KSDIup = (KSDIup + KSDIup[1] + KSDIup[2])/3;
                        float KSDIupD = (KSDIup + d[y].KEES_KSDIup + d[z].KEES_KSDIup) / 3f;
                        // KSDIdown = (KSDIdown + KSDIdown[1] + KSDIdown[2])/3;
                        float KSDIdownD = (KSDIdown + d[y].KEES_KSDIdown + d[z].KEES_KSDIdown) / 3f;

                        // KXKCD = sensitivity * (KSDIup - KSDIdown);
                        KXPO = (sensitivity * (KSDIupD - KSDIdownD));
                        // From bar 48 on, KXPO is detrended by its own 9-bar mean, and the
                        // absolute value is kept for the band below.
                        if (barNum > 47)
                        {
                            // smaKXKCD = Average(KXKCD, 9);
                            float smaKXKCD = KXPO;
                            for (int i = x - 8; i != x; i++)
                                smaKXKCD += d[i].KEES_KXPO;
                            KXKCD = KXPO - (smaKXKCD / 9.0f);
                            absKXKCD = (KXKCD >= 0.0f) ? KXKCD : -KXKCD;

                            // if barsback > 67
                            if (barNum > 67)
                            {
                                // davg = Average(avg1,55);
                                avgAbslValue = absKXKCD;

                                int numBars, i;
                                // The band window grows from 21 values at bar 68 (numBars 20 plus
                                // the current one) to 55 values from bar 102. At barNum 100
                                // numBars is 52.
                                numBars = Math.Min(54, barNum - 48);
                                i = x - numBars;
                                while (i != x)
                                {
                                    avgAbslValue += d[i].KEES_absKXKCD;
                                    i++;
                                }
                                avgAbslValue = avgAbslValue / (numBars + 1);

                                // dstd = stddev(avg1,55);
                                float stdDev = (float)Math.Pow(absKXKCD - avgAbslValue, 2);

                                // stddev loop
                                i = x - numBars;
                                while (i != x)
                                {
                                    stdDev += (float)Math.Pow(d[i].KEES_absKXKCD - avgAbslValue, 2);
                                    i++;
                                }

                                // The threshold is the larger of percent and mean + peakStdDev ×
                                // deviation of the absolute values. With percent 90, mean 40 and
                                // deviation 20 it stays at 90, since 40 + 1.75 × 20 = 75.
                                stdDevOnKXKCD = (float)Math.Sqrt(stdDev / (numBars + 1));

                                //MaxVal = Max(percent, davg+peak*dstd);
                                maxVal = (float)Math.Max(percent, (avgAbslValue + (peakStdDev * stdDevOnKXKCD)));

                            } // barsback > 67

                        } // barsback > 47

                    } // barsback > 38

                } // barsback > 8

                // for reuse
                d[barNum - 1].KEES_lnClose = Log1;
                // These stored fields feed the windows of later bars, so each bar must be
                // processed once in order before the next is read.
                d[barNum - 1].KEES_KSDIup = KSDIup;
                d[barNum - 1].KEES_KSDIdown = KSDIdown;
                d[barNum - 1].KEES_KXPO = KXPO;
                d[barNum - 1].KEES_KXKCD = KXKCD;
                d[barNum - 1].KEES_absKXKCD = absKXKCD;
                d[barNum - 1].KEES_maxVal = maxVal;
                d[barNum - 1].KEES_stdDev9 = mMA;
                return KXKCD;
            } // barNum > 1

            return 0f;
        }

        /// <summary>
        /// Stochastic of the longer window with a recursive fast/slow pair lagged by multiplier
        /// bars and a final 1-2-2-1 smoothing. Stores all four lines on the bar and returns a code
        /// from -4..4, or -42 before multiplier * length bars.
        /// </summary>
        int permls96A(int length, int multiplier, float high, float low, float close, bool newbar, int barNum)
        {
            int i;
            int p = barNum - 2;
            int j = barNum - 3;
            int k = barNum - 4;
            int up = 85;
            int down = 15;
            int maxDiff = 2;


            // The window covers min(multiplier * length, barNum) bars ending at the current bar.
            int slow = Math.Min(multiplier * length, barNum) - 1;
            float L = data[barNum - 1].Low;
            float H = data[barNum - 1].High;

            // on bar 1, the nBar doesn't exists and "low" becomes 0 (so this is a fix for that)
            if (L <= 0) L = Single.MinValue;
            if (H <= 0) H = Single.MinValue;
            if (data[barNum - 1].Close <= 0) data[barNum - 1].Close = Single.MinValue;

            for (i = barNum - 1 - slow; i <= barNum - 1; i++)
            {
                if (data[i].Low < L)
                    L = data[i].Low;
                if (data[i].High > H)
                    H = data[i].High;
            }


            float Range = H - L;
            float TDS;
            float TDF;
            float stoK = (Range == 0) ? 0 : 100 * (close - L) / Range;
            float stoKTDF = stoK;
            float avgDS = stoK;

            // fast TDI (0,	33, 14)
            if (barNum > multiplier)
            {
                // Recursive lines: fast = mean of stoK and the fast value multiplier bars back;
                // slow = (4 × old slow + stoK + old fast) / 6.
                i = barNum - 1 - multiplier;
                stoKTDF = (stoK + data[i].permStoTDF) / 2f;
                avgDS = (data[i].permStoTDS * 4f + stoK + data[i].permStoTDF) / 6f;
            }

            TDS = avgDS;
            TDF = stoKTDF;

            // Smoothed with the three prior bars' stored values, weighted 1-2-2-1 over 6; it needs
            // at least five bars.
            if (barNum - 1 > 3)
            {
                TDS = (avgDS + 2 * (data[p].permStoTDS + data[j].permStoTDS) + data[k].permStoTDS) / 6;
                TDF = (stoKTDF + 2 * (data[p].permStoTDF + data[j].permStoTDF) + data[k].permStoTDF) / 6;
            }

            data[barNum - 1].permStoTDF = stoKTDF;
            data[barNum - 1].permStoTDS = avgDS;
            data[barNum - 1].permStoAvgDS = TDS;
            data[barNum - 1].permStoAvgDF = TDF;

            // The stored lines are still updated during warm-up, so the recursion has history by
            // the time codes are returned.
            if (barNum < multiplier * length)
                return -42;

            // A permstoccil
            if (TDF > TDS && TDF <= up)
                return (1);
            else if (TDF > TDS && TDF - TDS >= maxDiff)
                return (2);
            else if (TDF <= TDS && Math.Abs(TDF - TDS) < maxDiff && TDS < down && TDF < down)
                return (3);
            else if (TDF == TDS && data[p].permStoAvgDF < data[p].permStoAvgDS)
                return (4);
            else if (TDF < TDS && TDF >= down)
                return (-1);
            else if (TDF < TDS && TDS - TDF >= maxDiff)
                return (-2);
            else if (TDF >= TDS && Math.Abs(TDF - TDS) < maxDiff && TDS > up && TDF > up)
                return (-3);
            else if (TDF == TDS && data[p].permStoAvgDF > data[p].permStoAvgDS)
                return (-4);
            else
                return (0);
        }

        /// <summary>
        /// Longer stochastic used by kees. A stochastic over multiplier * length bars is smoothed
        /// twice by 3-point means lagged by multiplier bars, and both lines are averaged over
        /// min(length, 2 × multiplier) bars. The averaged pair gives a code of 1, -1, 2, -2 or 0,
        /// or -42 before multiplier * length bars.
        /// </summary>
        int permls96C(int length, int multiplier, float high, float low, float close, bool newBar, int barNum)
        {
            int i = 0;
            int j;
            int up = 85;
            int down = 15;
            int maxDiff = 2;

            // For length 14 and multiplier 3 the window is the last 42 bars, or all bars until 42
            // exist.
            int slow = Math.Min(multiplier * length, barNum) - 1;
            double L = data[barNum - 1].Low;
            double H = data[barNum - 1].High;
            double stoK;
            double stoD;

            // on first bar, problem-dues bad data, force the floats to be reasonable values
            if (L <= 0) L = float.Epsilon;
            if (H <= 0) H = float.Epsilon;
            // A non-positive close is overwritten on the stored bar itself, so later readers of
            // that bar see the adjusted value.
            if (data[barNum - 1].Close <= 0f) data[barNum - 1].Close = float.Epsilon;

            // find the stoK
            for (i = barNum - 1 - slow; i <= barNum - 1; i++)
            {
                if (data[i].Low < L)
                    L = data[i].Low;
                if (data[i].High > H)
                    H = data[i].High;
            }

            double Range = H - L;
            // The range is floored at 0.01 so a flat window gives a large finite value instead of
            // a division by zero, and the result is clamped into float range.
            stoK = ForceFloatRange(100 * (data[barNum - 1].Close - L) / Math.Max(Range, 0.01));   // guard against a zero range
            stoD = stoK;

            // used as "avgF" later
            double stoKTDF = stoK;

            data[barNum - 1].permKTM = (float)ForceFloatRange(stoK);

            // fast TDI (0,	33, 14)
            if (barNum > multiplier * 2)
            {
                // From bar 2 × multiplier + 1 on, the first smoothing averages stoK with permKTM
                // at lags multiplier and 2 × multiplier. The second averages that result with the
                // stored first smoothings at the same lags.
                i = barNum - 1 - multiplier;
                j = barNum - 1 - multiplier * 2;
                stoD = ForceFloatRange((stoK + data[i].permKTM + data[j].permKTM) / 3);

                // interim - avgF
                stoKTDF = ForceFloatRange((stoD + data[i].permStoTDF + data[j].permStoTDF) / 3);
            }

            data[barNum - 1].permStoTDF = (float)stoD;
            data[barNum - 1].permStoTDS = (float)stoKTDF;

            // section to average the TDI's (hence a slower indicator)
            double avgDS = 0.0;
            double avgDF = 0.0;

            int AVG_LENGTH = 0;
            // For length 14 and multiplier 3 the averages span 6 bars (current included) and start
            // at bar 6; earlier they stay 0.
            AVG_LENGTH = Math.Min(length, 2 * multiplier);  // was just "length", but the prices required are over 2x

            if (barNum >= AVG_LENGTH)
            {
                for (int m = barNum - 1; m > barNum - 1 - AVG_LENGTH; m--)
                {
                    avgDS += ForceFloatRange(data[m].permStoTDS);
                    avgDF += ForceFloatRange(data[m].permStoTDF);
                }
                avgDS /= AVG_LENGTH;
                avgDF /= AVG_LENGTH;

            }

            // wait till there are enough bars to correctly average
            if (barNum < multiplier * length)
                return -42;

            // Example: avgDF 88 and avgDS 86.5 give 1, avgDF 10 and avgDS 11 give -1, avgDF 50 and
            // avgDS 48 give 2, and exactly equal values outside both zones give 0.
            if (avgDF > up && avgDS > up && Math.Abs(avgDF - avgDS) <= maxDiff)
                return (1);
            else if (avgDF < down && avgDS < down && Math.Abs(avgDF - avgDS) <= maxDiff)
                return (-1);
            else if (avgDF > avgDS)
                return (2);
            else if (avgDF < avgDS)
                return (-2);
            else
                return (0);

        }

        /// <summary>
        /// Clamps a double into float's finite range so later casts to float stay finite: 1e39
        /// becomes float.MaxValue. Zero and NaN are returned unchanged.
        /// </summary>
        double ForceFloatRange(double val)
        {
            if (val > 0)
            {
                val = Math.Min(val, float.MaxValue);
                val = Math.Max(val, float.MinValue);
            }
            else if (val < 0)
            {
                val = Math.Max(val, float.MinValue);
                val = Math.Min(val, float.MaxValue);
            }

            return val;
        }

        /// <summary>
        /// Sets the long buy flag and the entry marker flags for the current bar from its
        /// permission level, its move and close direction and nearby KPIlow pivots. Then a
        /// first-signal override and a backward scan decide whether LSIG_81 finally stands. Only
        /// the first matching rule within each chain applies.
        /// </summary>
        void runLongTextMarkerRules(bool permLong, bool perm1L, bool perm2L, bool upMove, bool upClose, bool inside, ref bool v81_Lenter, ref bool Lbuy, ref bool LSIG_81, int barNum)
        {
            int p = barNum - 2;
            int k = 0;
            bool runloop;

            //Long; Lsignals
            if (permLong)
            {
                // Full permission buys on a higher-high move, or on an inside bar that closes up.
                if (perm1L && upMove)
                    Lbuy = upMove;
                else if (perm1L && inside && upClose)
                    Lbuy = true;
                else if (perm2L)
                {
                    // Hollow permission needs pivot context. An up move and up close right after
                    // an up-closing KPIlow bar gives a full marker; an up move after a bar with a
                    // higher-or-equal high and a higher low than its predecessor only buys.
                    if (upMove && upClose && data[p].KPIlow && data[p].Close > data[p].Open)
                    {
                        Lbuy = true;
                        v81_Lenter = true;
                        LSIG_81 = true;
                        runloop = false;
                    }
                    else if (upMove && p - 1 > -1 && data[p].High >= data[p - 1].High && data[p].Low > data[p - 1].Low)
                        Lbuy = true;
                    else if (upMove && p - 1 > -1 && data[p].High < data[p - 1].High && data[p].Low > data[p - 1].Low && data[p - 1].KPIlow && data[barNum - 1].Open < data[barNum - 1].Close)
                    {
                        // Up move after a previous bar that sat inside the bar before it, where
                        // that earlier bar is a KPIlow and the current bar closes up.
                        Lbuy = true;
                        v81_Lenter = true;
                        LSIG_81 = true;
                        runloop = false;
                    }
                    else if (inside && upClose && data[p].KPIlow && data[p].Open == data[p].Close && p - 1 > -1 && data[p].High < data[p - 1].High && data[p].Low > data[p - 1].Low && data[p - 1].Open < data[p - 1].Close)
                    {
                        // Inside up-closing bar after a doji KPIlow that was itself inside an
                        // up-closing bar.
                        Lbuy = true;
                        v81_Lenter = true;
                        LSIG_81 = true;
                        runloop = false;
                    }
                    else if (inside && upClose && data[p].KPIlow && data[p].Open < data[p].Close)
                    {
                        // Inside up-closing bar right after an up-closing KPIlow bar.
                        Lbuy = true;
                        v81_Lenter = true;
                        LSIG_81 = true;
                        runloop = false;
                    }
                    else if (upMove && upClose && data[p].KPIlow && data[p].Close < data[p].Open && p - 1 > -1)
                    {
                        // Down-closing KPIlow before an up move: walk back to the next earlier
                        // KPIlow, stopping at index 0.
                        k = p - 1;
                        while (k > 0 && data[k].KPIlow == false) k--;
                        // If that earlier pivot was an inside bar, look one pivot further back
                        // instead.
                        if (k - 1 > -1 && data[k].High < data[k - 1].High && data[k].Low > data[k - 1].Low)
                        {
                            k--;
                            while (k > 0 && data[k].KPIlow == false) k--;
                        }
                        // Buys only when the earlier pivot's low is at or below the previous bar's
                        // low, meaning the new pivot low did not undercut it.
                        if (data[k].KPIlow && data[k].Low <= data[p].Low)
                        {
                            Lbuy = true;
                            v81_Lenter = true;
                            LSIG_81 = true;
                            runloop = false;
                        }
                    }
                }
            }

            // Below exists to allow "a" very first signal to occur regardless of parameterized condition zone (which can block a first signal if condition was overridden)
            if (OutsideReversalOn && perm1L && upClose)
            {
                // On an outside reversal or outside-same bar with full permission and an up close,
                // the first long signal is forced when no long signal class was recorded for the
                // previous bar.
                if (outside_reversal || outside_same)
                {
                    if (!prevSig1L && !prevSig2L && !prevSig3L)
                    {
                        LSIG_81 = true;
                        Lbuy = true;
                    }

                }
            }

            // Any long buy with an up close on a non-outside bar becomes an entry; whether it is
            // also marked depends on the checks below.
            if (permLong && upClose && Lbuy && !outside_reversal && !outside_same)
            {
                v81_Lenter = true;

                // The last bar in the list being an outside bar marks the entry at once.
                if (data[data.Count - 1].Outside)
                {
                    LSIG_81 = true;
                    runloop = false;
                }
                else
                {
                    runloop = true;
                    // Otherwise it walks back from the previous bar down to index 1. All three
                    // checks run on each bar, so a later check overrides an earlier one; for
                    // example a KPIlow bar that already had an entry ends with LSIG_81 false. If
                    // the walk finds nothing, LSIG_81 keeps the value from the rules above.
                    k = 1;
                    while (runloop && k < barNum - 1)
                    {
                        // A KPIlow here, or an up-closing inside KPIlow bar just after it,
                        // confirms the marker.
                        if (data[barNum - 1 - k].KPIlow ||
                            (data[barNum - 1 - k + 1].Inside && data[barNum - 1 - k + 1].KPIlow && data[barNum - 1 - k + 1].Open < data[barNum - 1 - k + 1].Close))
                        {
                            LSIG_81 = true;
                            runloop = false;
                        }
                        // A KPIhigh that is not also a KPIlow blocks the marker, unless the bar
                        // after it is an up-closing inside bar.
                        if (data[barNum - 1 - k].KPIhigh &&
                           !(data[barNum - 1 - k + 1].Inside && data[barNum - 1 - k + 1].Open < data[barNum - 1 - k + 1].Close) &&
                           !data[barNum - 1 - k].KPIlow)
                        {
                            runloop = false;
                            LSIG_81 = false;
                        }
                        // An earlier long entry blocks a second marker until a pivot resets the
                        // sequence.
                        if (data[barNum - 1 - k].v81_Lenter)
                        {
                            runloop = false;
                            LSIG_81 = false;
                        }
                        k++;
                    }
                }
            }
        }

        /// <summary>
        /// Short-side mirror of runLongTextMarkerRules using KPIhigh pivots and down closes. Here
        /// full permission buys on any downMove, with no separate inside-bar rule.
        /// </summary>
        void runShortTextMarkerRules(bool permShort, bool perm1S, bool perm2S, bool downMove, bool downClose, bool inside, ref bool v81_Senter, ref bool Sbuy, ref bool SSIG_81, int barNum)
        {
            int p = barNum - 2;
            int k = 0;
            bool runloop;

            //Short signals
            if (permShort)
            {
                // With full permission Sbuy simply follows downMove; hollow permission goes
                // through the pivot-context chain, where only the first match applies.
                if (perm1S)
                    Sbuy = downMove;
                else if (perm2S)
                    if (downMove && downClose && data[p].KPIhigh && data[p].Close < data[p].Open)
                    {
                        Sbuy = true;
                        v81_Senter = true;
                        SSIG_81 = true;
                        runloop = false;
                    }
                    else if (downMove && p - 1 > -1 && data[p].High < data[p - 1].High && data[p].Low <= data[p - 1].Low)
                        Sbuy = true;
                    else if (downMove && p - 1 > -1 && data[p].High < data[p - 1].High && data[p].Low > data[p - 1].Low && data[p - 1].KPIhigh && data[barNum - 1].Open > data[barNum - 1].Close)
                    {
                        Sbuy = true;
                        v81_Senter = true;
                        SSIG_81 = true;
                        runloop = false;
                    }
                    else if (inside && downClose && data[p].KPIhigh && data[p].Open == data[p].Close && p - 1 > -1 && data[p].High < data[p - 1].High && data[p].Low > data[p - 1].Low && data[p - 1].Open > data[p - 1].Close)
                    {
                        Sbuy = true;
                        v81_Senter = true;
                        SSIG_81 = true;
                        runloop = false;
                    }
                    else if (inside && downClose && data[p].KPIhigh && data[p].Open > data[p].Close)
                    {
                        Sbuy = true;
                        v81_Senter = true;
                        SSIG_81 = true;
                        runloop = false;
                    }
                    else if (downMove && downClose && data[p].KPIhigh && data[p].Close > data[p].Open && p - 1 > -1)
                    {
                        k = p-1;
                        while (k > 0 && data[k].KPIhigh == false) k--;
                        if (k-1 > -1 && data[k].High < data[k-1].High && data[k].Low > data[k-1].Low )
                        {
                            k--;
                            while (k > 0 && data[k].KPIhigh == false) k--;
                        }

                        if (data[k].KPIhigh && data[k].High >= data[p].High)
                        {
                            Sbuy = true;
                            v81_Senter = true;
                            SSIG_81 = true;
                            runloop = false;
                        } 
                    }
            }

            // Below exists to allow "a" very first signal to occur regardless of parameterized condition zone (which can block a first signal if condition was overridden)
            if (OutsideSameOn && perm1S && downClose)
            {
                // The forced first short signal is enabled by OutsideSameOn, while the long side
                // uses OutsideReversalOn.
                if (outside_reversal || outside_same)
                {
                    if (!prevSig1S && !prevSig2S && !prevSig3S)
                    {
                        SSIG_81 = true;
                        Sbuy = true;
                    }

                }
            }

            // Same backward confirmation as the long side: a KPIhigh confirms, a KPIlow without a
            // down-closing inside bar after it blocks, and an earlier short entry blocks.
            if (permShort && downClose && Sbuy == true && !outside_reversal && !outside_same)
            {
                v81_Senter = true;

                if (data[data.Count - 1].Outside)
                {
                    SSIG_81 = true;
                    runloop = false;
                }
                else
                {
                    runloop = true;
                    k = 1;
                    // The walk ends at index 1; a later matching check on the same bar overrides
                    // an earlier one.
                    while (runloop && k < barNum - 1)
                    {
                        if (data[barNum - 1 - k].KPIhigh || (data[barNum - 1 - k + 1].Inside && data[barNum - 1 - k + 1].KPIhigh && data[barNum - 1 - k + 1].Open > data[barNum - 1 - k + 1].Close))
                        {
                            SSIG_81 = true;
                            runloop = false;
                        }
                        if (data[barNum - 1 - k].KPIlow &&
                           !(data[barNum - 1 - k + 1].Inside && data[barNum - 1 - k + 1].Open > data[barNum - 1 - k + 1].Close) &&
                           !data[barNum - 1 - k].KPIhigh)
                        {
                            runloop = false;
                            SSIG_81 = false;
                        }
                        if (data[barNum - 1 - k].v81_Senter)
                        {
                            runloop = false;
                            SSIG_81 = false;
                        }

                        k++;
                    }
                }
            }
        }
    }
}
