/*
 * Detects price swings bar by bar. KSW keeps a list of OHLC bars and classifies each bar against
 * the bar before it. It then counts bars that extend the current up or down leg until a high or
 * low pivot qualifies. Bars are added with loadData, and runBrivovikSwing is then called per bar
 * number; counts and swing positions carry over between calls, so each call builds on the state
 * the previous bar left. runBrivovikSwing stores the class code on the bar and passes it to the
 * normal, outside or inside bar checks, which call LookForHighPivot and LookForLowPivot to scan
 * from near the last opposite swing to the current bar for the extreme. Working swing positions
 * (the NewSwing fields) change during a bar and are committed to the LastSwing fields only at the
 * end, after which the caller reads offsets and flags from the public fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CaltaDex
{
    /// <summary>
    /// A bar class that holds OHLC data.   It may be used by any data source.
    /// </summary>
    class PriceBar
    {
        public float Open;
        public float High;
        public float Low;
        public float Close;
        public int barNum;
        public int RF;
        public int peakCode;
        public bool HighPeak;
        public bool LowPeak;
        public bool HighFirst;
        /// <summary>
        /// Sets only the prices and bar number; RF, peakCode and the three flags keep their
        /// defaults of 0 and false.
        /// </summary>
        public PriceBar(float Open, float High, float Low, float Close, int barNum)
        {

            this.Open = Open;
            this.High = High;
            this.Low = Low;
            this.Close = Close;
            this.barNum = barNum;
        }
    }// PriceBar class
    /// <summary>
    /// One instance carries the running counts and swing positions for a single price series held
    /// in its bar list.
    /// </summary>
    class KSW
    {
        /// <summary>
        /// StartBar, Start2Bar, Start3Bar and EndBar are outputs of runBrivovikSwing given as bars
        /// back from the current bar, not list indexes; each call resets them to 0 and sets only
        /// those the found peak code needs.
        /// </summary>
        public int StartBar;
        public int EndBar;
        public int Start2Bar;
        public int Start3Bar;
        /// <summary>
        /// Raised during a bar when the new swing point takes the place of the previous one on the
        /// same side rather than following an opposite swing; runBrivovikSwing clears it at the
        /// start of each bar.
        /// </summary>
        public bool DeleteLast;
        public bool DeleteOld;
        /// <summary>
        /// Side of the last reported swing; set only for peak codes 1, -1 and 2, so the other codes
        /// leave the earlier values in place.
        /// </summary>
        public bool HighPeak;
        public bool LowPeak;
        public bool NewBar;
        /// <summary>
        /// Price at the start of the reported swing, read from the bar at a previous swing
        /// position.
        /// </summary>
        public double StartP;
        public double Start2P;
        public bool Delete2ndLast;
        /// <summary>
        /// Rise and Fall count bars that extended the current up or down leg; a pivot search can
        /// succeed once its count reaches Minsize, and each successful search zeroes the opposite
        /// count.
        /// </summary>
        int Rise;
        int Fall;
        /// <summary>
        /// LastSwing positions are list indexes of the committed swing points, copied from the
        /// NewSwing working values at the end of runBrivovikSwing.
        /// </summary>
        public int LastSwingLowPos;
        public int LastSwingHighPos;
        public int NewSwingLowPos;
        public int NewSwingHighPos;
        double LastSwingLowLow;
        double LastSwingHighHigh;
        double NewSwingLowLow;
        double NewSwingHighHigh;
        bool Insides;
        /// <summary>
        /// Index of the bar being processed, shared with the check and pivot methods, which read
        /// prices[barNum] and prices[barNum - 1].
        /// </summary>
        int barNum;
        /// <summary>
        /// Extreme of the last bar counted into Rise or Fall; a bar extends a running count only
        /// when its high is at least, or its low at most, this value.
        /// </summary>
        double PrevHighCounted;
        double PrevLowCounted;
        /// <summary>
        /// Rise and Fall as they stood when the current bar began; a pivot search needs its count
        /// to have grown past this value during the bar.
        /// </summary>
        int PrevRise;
        int PrevFall;
        int LastCounted;
        /// <summary>
        /// Counted bars a leg needs before a pivot can be confirmed; a value of 1 also enables the
        /// extra inside bar cases in CheckInsideBars, and values below 2 change how flat inside
        /// bars are classified.
        /// </summary>
        int Minsize;
        public int firstSwing;
        public int peakCode;
        bool SwingFound;
        int pBarNum;
        /// <summary>
        /// Set only in CheckInsideBars, where together with both pivots found it yields peak code 3
        /// or -3; reset at the start of each call there.
        /// </summary>
        bool thirdPeak = false;
        /// <summary>
        /// When false, an outside bar whose open equals its close gets code 0 and is skipped by the
        /// swing checks.
        /// </summary>
        public bool OutsideRule;

        /// <summary>
        /// The swing code uses bar numbers directly as indexes into this list, so bar numbers must
        /// equal list positions.
        /// </summary>
        public List<DataBar> prices;

        /// <summary>
        /// Starts with its own empty list; OutsideRule stays false, so flat outside bars classify
        /// as 0, and all counts and positions start at 0.
        /// </summary>
        public KSW(int minsize, bool insides)
        {
            Minsize = minsize;
            Insides = insides;
            Rise = 0;
            Fall = 0;
            prices = new List<DataBar>();
        }

        public KSW(int minsize, bool insides, bool outsideRule)
        {
            Minsize = minsize;
            Insides = insides;
            Rise = 0;
            Fall = 0;
            prices = new List<DataBar>();
            OutsideRule = outsideRule;
        }

        /// <summary>
        /// Keeps the caller's list itself, so bars the caller adds are visible here until loadData
        /// replaces the list after an out-of-order bar; the explicit zeros match the defaults the
        /// other constructors rely on.
        /// </summary>
        public KSW(int minsize, bool insides, ref List<DataBar> p, bool outsideRule)
        {
            Minsize = minsize;
            Insides = insides;
            Rise = 0;
            Fall = 0;
            prices = p;
            LastSwingHighHigh = 0;
            LastSwingHighPos = 0;
            LastSwingLowLow = 0;
            LastSwingLowPos = 0;
            LastCounted = 0;
            StartBar = 0;
            EndBar = 0;
            Start2Bar = 0;
            Start3Bar = 0;
            DeleteLast = false;
            HighPeak = false;
            LowPeak = false;
            NewBar = false;
            StartP = 0;
            Start2P = 0;
            DeleteOld = false;
            firstSwing = 0;
            peakCode = 0;
            pBarNum = 0;
            OutsideRule = outsideRule;
        }

        /// <summary>
        /// load price data bar for kStick system computation
        /// </summary>
        /// <param name="open">open price</param>
        /// <param name="high">high price</param>
        /// <param name="low">low price</param>
        /// <param name="close">close price</param>
        /// <param name="barNum">bar number</param>
        /// <returns>boolean indicating use of data element</returns>
        public bool loadData(float open, float high, float low, float close, int barNum)
        {
            // An empty list accepts bar 0 here; every later branch reads the last stored bar, so
            // the list must already hold one.
            if (barNum == 0 && prices.Count == 0)
            {
                prices.Add(new DataBar(open, high, low, close, barNum));
                return true;
            }
            // data bar corrections
            if (prices[prices.Count - 1].BarNum == barNum) // bar that is being updated
            {
                // A repeat of the last bar number updates that bar in place, so a bar still
                // forming can be sent again with its latest prices; each field that differs is
                // overwritten.
                if (prices[prices.Count - 1].Open != open) { //catch data corrections
                    prices[prices.Count - 1].Open = open;  // check to see if open is wrong
                }
                if (prices[prices.Count - 1].High != high)
                {
                    prices[prices.Count - 1].High = high; // check to see if high is wrong
                }
                if (prices[prices.Count - 1].Low != low)
                {
                    prices[prices.Count - 1].Low = low; // check to see if low is wrong
                }
                if (prices[prices.Count - 1].Close != close)
                {
                    prices[prices.Count - 1].Close = close; // check to see if close is wrong
                }
                return true;
            }
            // add new bars in order
            if (prices[prices.Count - 1].BarNum < barNum) // add new bar
            {
                // A higher number is appended without a gap check; because the swing code indexes
                // by bar number, numbers are expected to rise by one.
                prices.Add(new DataBar(open, high, low, close, barNum));
                return true;
            }
            if (prices[prices.Count - 1].BarNum > barNum) //cleanup for unposted bars after connection bug
            {
                // A lower number discards the whole history and starts a new list holding only
                // this bar; after this the field no longer refers to any list passed to the
                // constructor.
                prices = new List<DataBar>();
                prices.Add(new DataBar(open, high, low, close, barNum));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns -1, 0 or 1 by dividing by the absolute value, e.g. -7 / 7 = -1; zero skips the
        /// division, and int.MinValue makes Math.Abs throw.
        /// </summary>
        int GetSign(int val)
        {
            int sgn = 0;
            if (val != 0)
            {
                sgn = val / Math.Abs(val);
            }
            return sgn;
        }

        /// <summary>
        /// This procedure is central to the process of computing the Brivovik dev stops.  It determines 
        /// the relative position of bars using the abs(RF) forumulation and does an intitial classification
        /// of each bar in the stream.  This procedure uses only 2 values for a given bar 1 from the bar 
        /// under consideration and one from the prior bar.
        /// </summary>
        /// <param name="barNum">bar index</param>
        /// <returns></returns>
        public int classifyBar(int barNum)
        {
            // Magnitude gives position against the prior bar: 1 a higher high without a lower low,
            // 2 a lower low without a higher high, 3 outside, 4 inside; the sign follows the body.
            // Example: prior bar high 10, low 5; a bar with high 11, low 6, open 6, close 10 gives
            // 1, and with open 10, close 6 gives -1. Needs barNum of at least 1, and the flat-body
            // cases read the prior bar's stored RF, so bars must be classified in order.
            int pos = barNum;
            int prevloc = barNum - 1;
            // normal bar 
            if ((prices[pos].High > prices[prevloc].High) && (prices[pos].Low >= prices[prevloc].Low) &&
                    (prices[pos].Close >= prices[pos].Open))
            {
                // normal bar up
                return 1;
            }
            // A flat body counts as up (1) on a higher-high bar but as down (-2) on a lower-low
            // bar, because of where the equality sits in each pair of tests.
            if ((prices[pos].High > prices[prevloc].High) && (prices[pos].Low >= prices[prevloc].Low) &&
                    (prices[pos].Close < prices[pos].Open))
            {
                // normal bar down
                return -1;
            }
    // now opposite bar types
            if (prices[pos].High <= prices[prevloc].High && prices[pos].Low < prices[prevloc].Low &&
                    prices[pos].Close > prices[pos].Open)
            {
                // opposite bar
                return 2;
            }
            if (prices[pos].High <= prices[prevloc].High && prices[pos].Low < prices[prevloc].Low &&
                    prices[pos].Close <= prices[pos].Open)
            {
                // opposite bar
                return -2;
            }
    // Now outside bars  
            if (prices[pos].High > prices[prevloc].High && prices[pos].Low < prices[prevloc].Low &&
                    prices[pos].Open < prices[pos].Close)
            {
                // outside bar
                return 3;
            }
            if (prices[pos].High > prices[prevloc].High && prices[pos].Low < prices[prevloc].Low &&
                    prices[pos].Open > prices[pos].Close)
            {
                // outside bar
                return -3;
            }
            // An outside bar with open equal to close takes its sign from the prior bar's code
            // only when OutsideRule is set: up after 1, -1, 3 or 4, down after 2, -2, -3 or -4;
            // any other case drops to the final return of 0.
            if (prices[pos].High > prices[prevloc].High && prices[pos].Low < prices[prevloc].Low &&
                    prices[pos].Open == prices[pos].Close)
            {
                if ((Math.Abs(prices[barNum - 1].RF) == 1 || prices[barNum - 1].RF == 3 || prices[barNum - 1].RF == 4) && OutsideRule)
                    return 3;
                else if ((Math.Abs(prices[barNum - 1].RF) == 2 || prices[barNum - 1].RF == -3 || prices[barNum - 1].RF == -4) && OutsideRule)
                    return -3;
            }
            // Now inside bars
            else if (prices[pos].High <= prices[prevloc].High && prices[pos].Low >= prices[prevloc].Low &&
                    prices[pos].Open < prices[pos].Close)
            {
                // inside bar normal 
                return 4;
            }
            else if (prices[pos].High <= prices[prevloc].High && prices[pos].Low >= prices[prevloc].Low &&
                    prices[pos].Open > prices[pos].Close)
             {
                    // inside bar normal 
                    return -4;
            }
            else if (prices[pos].High <= prices[prevloc].High && prices[pos].Low >= prices[prevloc].Low &&
                    prices[pos].Open == prices[pos].Close)
             {
                // A bar with no range is code 0 and triggers no swing check.
                if (prices[pos].High == prices[pos].Low) return 0;
                int prevRF = prices[barNum - 1].RF;
                // A flat inside bar takes its sign from the prior bar's code, and the mapping
                // flips with Minsize: after a 1 it becomes 4 for Minsize below 2 and -4 otherwise.
                // A prior code not listed, such as 0 or ±4, falls through to 0.
                if (Minsize < 2)
                {
                    switch(prevRF) {
                        case 1: return 4;
                        case -1: return -4;
                        case 2: return -4;
                        case -2: return 4;
                        case 3: return 4;
                        case -3: return -4;
                    }
                }
                else
                {
                    switch(prevRF) {
                        case 1: return -4;
                        case -1: return 4;
                        case 2: return 4;
                        case -2: return -4;
                        case 3: return -4;
                        case -3: return 4;
                    }

                }
                    
             }
    // final return to catch error
            return 0;

        }

        /// <summary>
        /// Here we use the results from the classifyBar procedure to pick the next swing according to 
        /// the swing rules.  Manipulation is limited to the two most recent swings.
        /// </summary>
        /// <param name="barNum">bar index</param>
        /// <returns></returns>
        public bool runBrivovikSwing(int barNum)
        {
            // Bar 0 has no prior bar to classify against, so it is skipped and returns false.
            if (barNum == 0) return false;
            // Every helper reads the current bar through this field, so it is set before
            // classification and the checks.
            this.barNum = barNum;
            SwingFound = false;
            DeleteLast = false;
            int RF = classifyBar(barNum);
            StartBar = 0;
            Start2Bar = 0;
            Start3Bar = 0;
            EndBar = 0;
            // Counts at bar start are saved so the pivot searches can require growth during this
            // bar; the NewSwing fields start as copies of the committed swings and the checks
            // mainly work on these copies.
            PrevRise = Rise;
            PrevFall = Fall;
            NewSwingHighPos = LastSwingHighPos;
            NewSwingLowPos = LastSwingLowPos;
            NewSwingHighHigh = LastSwingHighHigh;
            NewSwingLowLow = LastSwingLowLow;
            // The code is stored before the checks because the pivot searches and CheckInsideBars
            // read the RF of this bar and the previous bar from the list.
            prices[barNum].RF = RF;
            // check classification and invoke processing 
            peakCode = 0;
            // Code 0 matches no case and leaves peakCode 0; inside bars are checked only when
            // Insides is on.
            switch (RF)
            {
                // normal bars
                case -2:
                case -1:
                case 1:
                case 2:
                    peakCode = CheckNormalBars(RF);
                    break;
                // outside bars
                case -3:
                case 3:
                    peakCode = CheckOutsideBars(RF);
                    break;
                // inside bars
                case -4:
                case 4:
                    if (Insides)
                    {
                        peakCode = CheckInsideBars(RF);
                    }
                    break;
            }
            
            // process peakCode
            switch (peakCode)
            {
                case 1:  // Normal high peak
                    // Offsets count back from the current bar: at bar 20 with the new high at 17
                    // and the last low at 12, EndBar is 3 and StartBar is 8.
                    EndBar = barNum - NewSwingHighPos;
                    StartBar = barNum - LastSwingLowPos;
                    HighPeak = true;
                    LowPeak = false;
                    StartP = prices[LastSwingLowPos].Low;
                    SwingFound = true;
                    prices[NewSwingHighPos].HighPeak = true;
                    prices[NewSwingHighPos].HighFirst=true;
                    break;

                case -1: // Normal low peak
                    EndBar = barNum - NewSwingLowPos;
                    StartBar = barNum - LastSwingHighPos;
                    HighPeak = false;
                    LowPeak = true;
                    StartP = prices[LastSwingHighPos].High;
                    SwingFound = true;
                    prices[NewSwingLowPos].LowPeak = true;
                    prices[NewSwingLowPos].HighFirst=false;
                    break;

                // Both swings in one step with the new high bar marked HighFirst false; EndBar
                // points to the new high, StartBar to the new low and Start2Bar to the previous
                // high.
                case 2:
                    EndBar = barNum - NewSwingHighPos;
                    StartBar = barNum - NewSwingLowPos;
                    Start2Bar = barNum - LastSwingHighPos;
                    Start2P = prices[LastSwingHighPos].High;
                    HighPeak = true;
                    LowPeak = true;
                    StartP = prices[LastSwingLowPos].High;
                    SwingFound = true;
                    firstSwing = 1;
                    prices[NewSwingHighPos].HighPeak = true;
                    prices[NewSwingLowPos].LowPeak = true;
                    prices[NewSwingHighPos].HighFirst = false;
                    break;

                // Both swings with the high bar marked HighFirst true; StartBar points to the new
                // high, EndBar to the new low and Start2Bar to the previous low, while HighPeak,
                // LowPeak and StartP keep their earlier values.
                case -2: // double high
                    Start2Bar = barNum - LastSwingLowPos;
                    StartBar = barNum - NewSwingHighPos;
                    EndBar = barNum - NewSwingLowPos;
                    SwingFound = true;
                    firstSwing = 2;
                    prices[NewSwingHighPos].HighPeak = true;
                    prices[NewSwingLowPos].LowPeak = true;
                    prices[NewSwingHighPos].HighFirst = true;
                    break;

                // The new high bar is flagged as both a high and a low peak; Start3Bar and
                // Start2Bar both point to the previous high, and StartBar and EndBar to the same
                // new bar.
                case 3:  // triple top
                    Start3Bar = barNum - LastSwingHighPos;
                    Start2Bar = barNum - LastSwingHighPos;
                    StartBar = barNum - NewSwingHighPos;
                    EndBar = StartBar;
                    SwingFound = true;
                    prices[NewSwingHighPos].HighPeak = true;
                    prices[NewSwingHighPos].LowPeak = true;
                    prices[NewSwingHighPos].HighFirst = true;
                    break;

                // Mirror of code 3 on the low side: the new low bar carries both flags and
                // HighFirst false.
                case -3: // triple bottom
                    Start3Bar = barNum - LastSwingLowPos;
                    Start2Bar = Start3Bar;
                    StartBar = barNum - NewSwingLowPos;
                    EndBar = StartBar;
                    SwingFound = true;
                    prices[NewSwingLowPos].HighPeak = true;
                    prices[NewSwingLowPos].LowPeak = true;
                    prices[NewSwingLowPos].HighFirst = false;
                    break;
            }

            // Positive codes are recorded on the new high bar and negative codes on the new low
            // bar; peak flags set above are never cleared here, so a bar keeps them once marked.
            if (peakCode != 0)
                prices[peakCode > 0 ? NewSwingHighPos : NewSwingLowPos].peakCode = peakCode;
            // Commit the working swing values so the next bar starts from them.
            LastSwingLowPos = NewSwingLowPos;
            LastSwingHighPos = NewSwingHighPos;
            LastSwingLowLow = NewSwingLowLow;
            LastSwingHighHigh = NewSwingHighHigh;

            return SwingFound;

        }

/// <summary>
/// Check for a new swing using normal bar logic
/// </summary>
/// <param name="RF">relative position of this bar</param>
/// <returns></returns>
        int CheckNormalBars(int RF)
        {
            // Codes ±1 feed the up count and ±2 the down count whatever the body direction; a bar
            // extends a running count only if its extreme matches or passes the last counted one,
            // and starts a new count when the count is 0.
            int pos = barNum;
    // peakCode returns zero for the base case.
            switch (RF)
            {
                // trend up opposite direction bar
                case -1:
                case 1:
                    // Example with Minsize 2: Rise 1, PrevHighCounted 50 and a bar high of 52 give
                    // Rise 2 and PrevHighCounted 52, and LookForHighPivot can then confirm a high;
                    // a bar high of 49 with Rise 1 changes nothing.
                    if (Rise > 0 && prices[pos].High >= PrevHighCounted)
                    {
                        Rise++;
                        PrevHighCounted = prices[pos].High;
                        LastCounted = 1;
                        if (LookForHighPivot())
                        {
                            return 1;
                        }
                    }
                    else if (Rise == 0)
                    {
                        Rise++;
                        PrevHighCounted = prices[pos].High;
                        LastCounted = 1;
                        if (LookForHighPivot())
                        {
                            return 1;
                        }
                    }
                    break;
                // trend down normal direction bar
                case -2:
                case 2:
                    // Mirror for lows; a confirmed low returns -1.
                    if (Fall > 0 && prices[pos].Low <= PrevLowCounted)
                    {
                        Fall++;
                        PrevLowCounted = prices[pos].Low;
                        LastCounted = -1;
                        if (LookForLowPivot())
                        {
                            return -1;
                        }
                    }
                    else if (Fall == 0)
                    {
                        Fall++;
                        PrevLowCounted = prices[pos].Low;
                        LastCounted = -1;
                        if (LookForLowPivot())
                        {
                            return -1;
                        }
                    }
                    break;
                default:
                    return 0;
            }
            return 0;
        }

/// <summary>
/// Check for a new swing if outside bar
/// </summary>
/// <param name="RF">relative position of this bar</param>
/// <returns></returns>
        int CheckOutsideBars(int RF)
        {

            // An outside bar may extend both counts; the local HighPeak, LowPeak and peakCode hide
            // the fields of the same name, so those fields are untouched here.
            int pos = barNum;
    // outside bar on normal configuration.  count down to new low
            bool HighPeak = false;
            bool LowPeak = false;
            int peakCode = 0;
            switch (RF)
            {
                case -3: // down trend to tip off a potential low out from high
                    // A bearish outside bar (-3) is counted up first and then down.
                    if (Rise > 0 && prices[pos].High >= PrevHighCounted)
                    {
                        Rise++;
                        PrevHighCounted = prices[pos].High;
                        LastCounted = 1;
                        HighPeak = LookForHighPivot();
                    }
                    else if (Rise == 0)
                    {
                        Rise++;
                        PrevRise = 0;
                        PrevHighCounted = prices[pos].High;
                        LastCounted = 1;
                        HighPeak = LookForHighPivot(); 
                    }
            // now count down
                    if (Fall > 0 && prices[pos].Low <= PrevLowCounted)
                    {
                        Fall++;
                        PrevLowCounted = prices[pos].Low;
                        LastCounted = -1;
                        LowPeak = LookForLowPivot();
                    }
                    else if (Fall == 0)
                    {
                        Fall++;
                        // A high pivot just above resets Fall to 0; zeroing PrevFall lets the
                        // fresh count of 1 pass the Fall > PrevFall test. Example: Fall 3 at bar
                        // start makes PrevFall 3, and 1 > 3 would fail.
                        PrevFall = 0;
                        PrevLowCounted = prices[pos].Low;
                        LastCounted = -1;
                        LowPeak = LookForLowPivot();
                    }
                    // Both pivots in one bar need Minsize of at most 1, because the first pivot
                    // zeroes the other count and the second search then sees a count of 1.
                    if (HighPeak && LowPeak)
                    {
                        peakCode = -2;
                    }
                    break;


                // A bullish outside bar (3) is counted down first and then up, giving code 2 when
                // both pivots are found.
                case 3:  //  down signal 
                    if (Fall > 0 && prices[pos].Low <= PrevLowCounted)
                    {
                        Fall++;
                        PrevLowCounted = prices[pos].Low;
                        LastCounted = -1;
                        LowPeak = LookForLowPivot();
                    }
                    else if (Fall == 0)
                    {
                        Fall++;
                        PrevFall = 0;
                        PrevLowCounted = prices[pos].Low;
                        LastCounted = -1;
                        LowPeak = LookForLowPivot();
                    }
            // now count up
                    if (Rise > 0 && prices[pos].High >= PrevHighCounted)
                    {
                        Rise++;
                        PrevHighCounted = prices[pos].High;
                        LastCounted = 1;
                        HighPeak = LookForHighPivot();
                    }
                    else if (Rise == 0)
                    {
                        Rise++;
                        // Same reason as PrevFall above: LookForLowPivot may just have zeroed
                        // Rise.
                        PrevRise = 0;
                        PrevHighCounted = prices[pos].High;
                        LastCounted = 1;
                        HighPeak = LookForHighPivot();
                    }
                    if (HighPeak && LowPeak)
                    {
                        peakCode = 2;
                    }
                    break;
            }

            // process peakCodes from search
            if (LowPeak == false && HighPeak == false)
            {
                // No pivot gives 0; a single pivot gives ±1 by its side, and both give the code
                // chosen above by the bar's direction.
                return 0;
            }
            else if (HighPeak == true && LowPeak == false)
            {
                return 1;
            }
            else if (HighPeak == false && LowPeak == true)
            {
                return -1;
            }
            else if (HighPeak == true && LowPeak == true)
            {
                return peakCode;
            }
            else
            {
                return -42;  //  we should never get here
            }

        }

/// <summary>
/// Check for a new swing or record correction if inside bar
/// </summary>
/// <param name="RF">relative position of this bar</param>
/// <returns></returns>
        int CheckInsideBars(int RF)
        {
            // Inside bars are judged by the previous bar's code; a previous code of 0 or ±4
            // matches no case and returns 0. Local HighPeak, LowPeak and peakCode hide the fields
            // of the same name.
            int prevRF = prices[barNum - 1].RF;
            thirdPeak = false;
            bool HighPeak = false;
            bool LowPeak = false;
            int peakCode = 0;
            switch(prevRF){
                // last bar was a normal bar
                case 1:
                    if (RF == -4)
                    {
                        // Acts only when the last committed high is the previous bar. A high found
                        // here without a low is not reported, yet LookForHighPivot has still moved
                        // NewSwingHighPos, which is committed at the end of the bar.
                        if (LastSwingHighPos == barNum - 1)
                        {
                            if (Rise == 0)
                            {
                                Rise++;
                                PrevRise = 0;
                                PrevHighCounted = prices[barNum].High;
                                LastCounted = 1;
                                HighPeak = LookForHighPivot();
                            }
                            if (Fall == 0)
                            {
                                Fall++;
                                PrevFall = 0;
                                PrevLowCounted = prices[barNum].Low;
                                LastCounted = -1;
                                LowPeak = LookForLowPivot();
                            }
                            // A lone low is reported only for Minsize 1.
                            if (LowPeak && !HighPeak && Minsize == 1)
                            {
                                peakCode = -1;
                            }
                        }
                    }
                    else if (RF == 4)
                    {
                        if (LastSwingHighPos == barNum - 1)
                        {
                            // The down count is extended unconditionally; if Rise is then 0, this
                            // bar becomes the new swing high without a search and Fall is reset,
                            // and a low found as well gives code 2.
                            Fall++;
                            PrevLowCounted = prices[barNum].Low;
                            LowPeak = LookForLowPivot();
                            LastCounted = -1;
                            if (Rise == 0)
                            {
                                Rise++;
                                PrevRise = 0;
                                LastCounted = 1;
                                HighPeak = true;
                                NewSwingHighPos = barNum;
                                NewSwingHighHigh = prices[barNum].High;
                                Fall = 0;
                            }
                            if (LowPeak && !HighPeak)
                            {
                                peakCode = -1;
                            }
                            else if (LowPeak && HighPeak)
                            {
                                peakCode = 2;
                            }
                            else
                            {
                                peakCode = 0;
                            }
                        }
                    }
                break;

                case -1:
                    
                    if (RF == -4  )
                    {
                        // With Minsize 1 and the last high on the previous bar, the last low is
                        // moved onto that same bar, so the high search starts at the current bar;
                        // finding both pivots then gives code 3.
                        if (Minsize == 1 && LastSwingHighPos == barNum - 1)
                        {
                            thirdPeak = true;
                            Rise = 0;
                            LastSwingLowPos = barNum - 1;
                            LastCounted = -1;
                        }
                        if (Rise == 0)
                        {
                            Rise++;
                            PrevRise = 0;
                            PrevHighCounted = prices[barNum].High;
                            LastCounted = 1;
                            HighPeak = LookForHighPivot();
                        }
                        if (Fall == 0)
                        {
                            Fall++;
                            PrevFall = 0;
                            PrevLowCounted = prices[barNum].Low;
                            LastCounted = -1;
                            LowPeak = LookForLowPivot();
                        }
                        if (thirdPeak && HighPeak && LowPeak)
                        {
                            peakCode = 3;
                            DeleteLast = false;
                        }
                        else if (LowPeak && HighPeak)
                        {
                            peakCode = 2;
                        }

                    }
                    else if (RF == 4)
                    {
            // Change to the model for unfiltered signals
                        if (Minsize == 1 && LastSwingHighPos == barNum - 1)
                        {
                            // With Minsize 1 and the last high on the previous bar, that bar is
                            // also taken as the new low without a search; Fall set to 1 makes the
                            // block below skip its down count, so only the high search runs.
                            LastSwingLowPos = barNum - 1;
                            NewSwingLowPos = barNum - 1;
                            NewSwingLowLow = prices[barNum-1].Low;
                            LastCounted = -1;
                            Rise = 0;
                            Fall = 1;
                            LowPeak = true;
                        }
                        {
                            // This brace block is a plain statement block and runs in every case
                            // of this branch.
                            if (Fall == 0)
                            {
                                Fall++;
                                PrevFall = 0;
                                PrevLowCounted = prices[barNum].Low;
                                LastCounted = -1;
                                LowPeak = LookForLowPivot();
                            }
                            if (Rise == 0)
                            {
                                Rise++;
                                PrevRise = 0;
                                PrevHighCounted = prices[barNum].High;
                                LastCounted = 1;
                                HighPeak = LookForHighPivot();
                            }
                        }
                        if (LowPeak && HighPeak && Minsize == 1)
                        {
                            peakCode = 2;
                            DeleteLast = false;
                        }
                    }
                    break;

                case 2:
                    if (RF == -4)
                    {
                        // Mirror of the case above: the previous bar, already the last low, is
                        // also taken as the new high, and both pivots give -2 for Minsize 1.
                        if (Minsize == 1 && LastSwingLowPos == barNum - 1)
                        {
                            HighPeak = true;
                            Fall = 0;
                            Rise = 1;
                            LastSwingHighPos = barNum - 1;
                            NewSwingHighPos = barNum - 1;
                            NewSwingHighHigh = prices[barNum - 1].High;
                            LastCounted = 1;
                        }
                        if (Rise == 0)
                        {
                            Rise++;
                            PrevRise = 0;
                            PrevHighCounted = prices[barNum].High;
                            LastCounted = 1;
                            HighPeak = LookForHighPivot();
                        }
                        if (Fall == 0)
                        {
                            Fall++;
                            PrevFall = 0;
                            PrevLowCounted = prices[barNum].Low;
                            LastCounted = -1;
                            LowPeak = LookForLowPivot();
                        }
                        if (HighPeak && LowPeak && Minsize == 1)
                        {
                            peakCode = -2;
                            DeleteLast = false;
                        }
                    }
                    else if (RF == 4)
                    {
                        // Mirror of the triple case after -1: the last high is moved onto the
                        // previous bar where the last low sits, and both pivots give code -3.
                        if (Minsize == 1 && LastSwingLowPos == barNum - 1)
                        {
                            thirdPeak = true;
                            Fall = 0;
                            LastSwingHighPos = barNum - 1;
                            Rise = 1;
                            LastCounted = 1;
                        }
                        if (Fall == 0)
                        {
                            Fall++;
                            PrevFall = 0;
                            PrevLowCounted = prices[barNum].Low;
                            LastCounted = -1;
                            LowPeak = LookForLowPivot();
                        }
                        if (Rise == 0)
                        {
                            Rise++;
                            PrevRise = 0;
                            PrevHighCounted = prices[barNum].High;
                            LastCounted = 1;
                            HighPeak = LookForHighPivot();
                        }
                        if (thirdPeak && HighPeak && LowPeak)
                        {
                            peakCode = -3;
                            DeleteLast = false;
                        }
                    }
                    break;

                case -2:
                    // Acts only when the previous bar is the last committed low. A -4 bar extends
                    // the up count unconditionally and, if Fall is still 0, takes this bar as the
                    // new low without a search.
                    if (LastSwingLowPos == barNum - 1)
                    {
                        if (RF == -4)
                        {
                            Rise++;
                            PrevHighCounted = prices[barNum].High;
                            HighPeak = LookForHighPivot();
                            LastCounted = 1;
                            if (Fall == 0)
                            {
                                Fall++;
                                PrevFall = 0;
                                LowPeak = true;
                                NewSwingLowPos = barNum;
                                NewSwingLowLow = prices[barNum].Low;
                                LastCounted = -1;
                                Rise = 0;
                            }
                            if (HighPeak && !LowPeak)
                            {
                                peakCode = 1;
                            }
                            else if (LowPeak && HighPeak)
                            {
                                peakCode = -2;
                            }
                            else
                            {
                                peakCode = 0;
                            }
                        }
                        else if (RF == 4)
                        {
                            // A 4 bar extends the up count and reports only a high.
                            Rise++;
                            PrevHighCounted = prices[barNum].High;
                            if (LookForHighPivot())
                            {
                                peakCode = 1;
                            }
                            LastCounted = 1;
                        }
                    }
                    break;

        // now inside bar normal case
                case -3:
                    // After a bearish outside bar, a -4 bar tries the up count first; a lone low
                    // is not reported.
                    if (RF == -4)
                    {
                        if (Rise == 0)
                        {
                            Rise++;
                            PrevHighCounted = prices[barNum].High;
                            LastCounted = 1;
                            HighPeak = LookForHighPivot();
                        }
                        if (Fall == 0)
                        {
                            Fall++;
                            PrevFall = 0;
                            PrevLowCounted = prices[barNum].Low;
                            LowPeak = LookForLowPivot();
                            LastCounted = -1;
                        }
                        if (HighPeak && !LowPeak)
                        {
                            peakCode = 1;
                        }
                        else if (HighPeak && LowPeak)
                        {
                            peakCode = -2;
                        }
                        else
                        {
                            peakCode = 0;
                        }
                    }
                    else if (RF == 4)
                    {
                        // Down then up, but only a high is reported; a low found here still moves
                        // NewSwingLowPos.
                        if (Fall == 0)
                        {
                            Fall++;
                            PrevLowCounted = prices[barNum].Low;
                            LastCounted = -1;
                            LowPeak = LookForLowPivot();
                        }
                        if (Rise == 0)
                        {
                            Rise++;
                            PrevHighCounted = prices[barNum].High;
                            LastCounted = 1;
                            HighPeak = LookForHighPivot();
                        }
                        if (HighPeak)
                        {
                            peakCode = 1;
                        }
                    }
                    break;

        // last bar was an outside normal bar or short bar
                case 3:
                    // After a bullish outside bar, a -4 bar only extends the down count and can
                    // report only a low.
                    if (RF == -4)
                    {
                        if (Fall == 0)
                        {
                            Fall++;
                            PrevLowCounted = prices[barNum].Low;
                            LastCounted = -1;
                            LowPeak = LookForLowPivot();
                        }
                        if (LowPeak)
                        {
                            peakCode = -1;
                        }
                    }
                    else if (RF == 4)
                    {
                        if (Fall == 0)
                        {
                            Fall++;
                            PrevLowCounted = prices[barNum].Low;
                            LastCounted = -1;
                            LowPeak = LookForLowPivot();
                        }
                        if (Rise == 0)
                        {
                            Rise++;
                            PrevRise = 0;
                            HighPeak = LookForHighPivot();
                            LastCounted = 1;
                        }
                        if (LowPeak && !HighPeak)
                        {
                            peakCode = -1;
                        }
                        else if (LowPeak && HighPeak)
                        {
                            peakCode = 2;
                        }
                        else
                        {
                            peakCode = 0;
                        }
                    }
                    break;

            }

            return peakCode;


        }

/// <summary>
/// Look for a new high up from a low
/// </summary>
/// <returns></returns>
        bool LookForHighPivot()
        {

            // Needs at least Minsize counted bars, and the count must have grown during this bar.
            // Example: Minsize 3 with Rise 3 and PrevRise 2 passes; Rise 3 with PrevRise 3 fails.
            if (Rise >= Minsize && Rise > PrevRise)
            {
                // First branch: the last committed high is not after the last low, including the
                // start when both are 0, so the scan runs forward from the last low.
                if (LastSwingHighPos <= LastSwingLowPos || (LastSwingHighPos == 0 && LastSwingLowPos == 0))
                {
                    // The scan starts at the last low bar itself when that bar has code 3 and the
                    // current bar is not an inside bar, at the current bar when it has code -3,
                    // and otherwise at the bar after the last low.
                    int firstloc=0;
                    // catch specal cases where SwingLow points to an outside bar but changes in quick state realy 
                    // should be counting from the prior SwingLow if any.
                    if (prices[LastSwingLowPos].RF == 3 && Math.Abs(prices[barNum].RF)!=4) 
                        firstloc = LastSwingLowPos;
                    else if (prices[barNum].RF == -3)
                        firstloc = barNum;
                    else 
                        firstloc = LastSwingLowPos + 1;
                    int secondloc = firstloc; //  it is impossible to get +1 bar ahead, there must be a challenge on 2nd bar.
                    // Returns false when the start is past the last stored bar, which happens when
                    // the last low is the final stored bar.
                    if (firstloc > prices.Count - 1) return false;
                    double maxh = prices[firstloc].High;
                    // Scans to the current bar for the highest high, and >= lets a later equal
                    // high win: highs 10, 12, 12 at positions 5, 6, 7 give position 7.
                    for (int temploc = firstloc ; temploc <= barNum; temploc++)
                    {
                        if (prices[temploc].High >= maxh)
                        {
                            secondloc = temploc;
                            maxh = prices[temploc].High;
                        }
                    }
                    NewSwingHighPos = secondloc;
                    NewSwingHighHigh = prices[secondloc].High;
                    // Confirming a high restarts the down count.
                    Fall = 0;
                    // When the previous high and low share one bar marked HighFirst false and no
                    // new low sits on this bar, the new high supersedes that bar and DeleteLast is
                    // raised.
                    if (LastSwingHighPos == LastSwingLowPos && prices[LastSwingHighPos].HighFirst == false && NewSwingLowPos != barNum)
                    {
                        DeleteLast = true;
                    }
                    return true;
                }
                else if (LastSwingHighPos > LastSwingLowPos)
                {
                    // Second branch: the last high is already after the last low, so a new high
                    // moves it; the scan start is chosen by the same rules as above.
                    int firstloc = LastSwingHighPos;
                    if (prices[LastSwingLowPos].RF == 3 && Math.Abs(prices[barNum].RF) != 4)
                        firstloc = LastSwingLowPos;
                    else if (prices[barNum].RF == -3)
                        firstloc = barNum;
                    else
                        firstloc = LastSwingLowPos + 1;
                    int secondloc = firstloc; //  it is impossible to get +1 bar ahead, there must be a challenge on 2nd bar.
                    if (firstloc > prices.Count - 1) return false;
                    double maxh = prices[firstloc].High;
                    for (int temploc = firstloc; temploc <= barNum; temploc++)
                    {
                        if (prices[temploc].High >= maxh)
                        {
                            secondloc = temploc;
                            maxh = prices[temploc].High;
                        }
                    }
                    NewSwingHighPos = secondloc;
                    NewSwingHighHigh = prices[secondloc].High;
                    Fall = 0;
                    // Moving an existing high raises DeleteLast, unless a code 3 bar has also
                    // placed the new low on this bar.
                    DeleteLast = true;
                    if (prices[barNum].RF == 3 && NewSwingLowPos == barNum)
                    {
                        DeleteLast = false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }

            }
            return false;

        }

/// <summary>
/// Look for a new low down from a high
/// </summary>
/// <returns></returns>        
        bool LookForLowPivot()
        {
            // Mirror of LookForHighPivot for lows: Fall must reach Minsize and have grown this
            // bar, the scan takes the lowest low with a later equal low winning, and success
            // zeroes Rise.
            if (Fall >= Minsize && Fall > PrevFall)
            {
                if (LastSwingLowPos <= LastSwingHighPos || (LastSwingLowPos == 0 && LastSwingHighPos == 0))
                {
                    // The previous high bar is the start only when it has code -3 and the current
                    // bar is neither an inside bar nor a -3 bar; a -3 current bar starts the scan
                    // at itself.
                    int firstloc=0;
                   // catch specal cases where SwingHigh points to an outside bar but changes in quick state realy 
                   // should be counting from the prior SwingHigh if any.
                    if (prices[LastSwingHighPos].RF == -3 &&
                            Math.Abs(prices[barNum].RF) != 4 && prices[barNum].RF != -3)
                        firstloc = LastSwingHighPos;
                    else if (prices[barNum].RF == -3)
                        firstloc = barNum;
                    else
                        firstloc = LastSwingHighPos + 1;
                    int secondloc = firstloc; //  it is impossible to get +1 bar ahead, there must be a challenge on 2nd bar.
                    if (firstloc > prices.Count - 1) return false;
                    double minl = prices[firstloc].Low;
                    // Example: lows 8, 7, 7 at positions 3, 4, 5 give position 5.
                    for (int temploc = firstloc ; temploc <= barNum; temploc++)
                    {
                        if (prices[temploc].Low <= minl)
                        {
                            secondloc = temploc;
                            minl = prices[temploc].Low;
                        }
                    }
                    NewSwingLowPos = secondloc;
                    NewSwingLowLow = prices[secondloc].Low;
                    Rise = 0;
                    // set a zero in order to disable this case
                    PrevHighCounted = 0;
                    // Mirror of the high case: a shared high and low bar marked HighFirst true is
                    // superseded when no new high sits on this bar.
                    if (LastSwingHighPos == LastSwingLowPos && prices[LastSwingLowPos].HighFirst == true && NewSwingHighPos != barNum)
                    {
                        DeleteLast = true;
                    }
                    return true;
                }
                else if (LastSwingLowPos > LastSwingHighPos)
                {
                    int firstloc = LastSwingLowPos;
                    if (prices[LastSwingHighPos].RF == -3 && 
                            Math.Abs(prices[barNum].RF) != 4 && prices[barNum].RF != -3 )
                        firstloc = LastSwingHighPos;
                    else if (prices[barNum].RF == -3)
                        firstloc = barNum;
                    else
                        firstloc = LastSwingHighPos + 1;
                    int secondloc = firstloc; //  it is impossible to get +1 bar ahead, there must be a challenge on 2nd bar.
                    if (firstloc > prices.Count - 1) return false;
                    double minl = prices[firstloc].Low;
                    for (int temploc = firstloc ; temploc <= barNum; temploc++)
                    {
                        if (prices[temploc].Low <= minl)
                        {
                            secondloc = temploc;
                            minl = prices[temploc].Low;
                        }
                    }
                    NewSwingLowPos = secondloc;
                    NewSwingLowLow = prices[secondloc].Low;
                    Rise = 0;
                    PrevHighCounted = 0;
                    // Moving an existing low raises DeleteLast unless a -3 bar has also placed the
                    // new high on this bar.
                    DeleteLast = true;
                    if (prices[barNum].RF == -3 && NewSwingHighPos == barNum)
                    {
                        DeleteLast = false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }


            }
            return false;


        }

/// <summary>
/// In this procedure we are looking for a new swing where current bar would otherwise be the extreme point.
/// This procedure looks for a close above or below the current bar that exceeds the last swing high or low 
/// that has not been confirmed by a counted swing.  This allows us to plot several attempted swings
/// with intervenning high lows of a single bar and to plot the best entry point as a new counted swing
/// was made.
/// </summary>
/// <param name="peakCode"></param>
/// <returns></returns>
        int CheckExtremeRule(int peakCode)
        {
            // Applies when the latest working swing is a low, this bar's high reaches the working
            // swing high, and no double or triple code is set. Example: working high 50, bar high
            // 51, incoming code 0: the code becomes 1 and this bar becomes the new high.
            if (NewSwingLowPos >= NewSwingHighPos && prices[barNum].High >= NewSwingHighHigh && Math.Abs(peakCode) < 2)
            {
                if (peakCode == -1)
                {
                    // An incoming low code turns into a double: -2 for a bar with code -3, else 2.
                    if (prices[barNum].RF == -3)
                    {
                        peakCode = -2;
                        DeleteLast = false;
                    }
                    else
                    {
                        peakCode = 2;
                    }
                }
                else
                {
                    peakCode = 1;
                }
                if (NewSwingHighPos == NewSwingLowPos && prices[NewSwingHighPos].HighFirst == false)
                { 
                    DeleteLast = true;
                }
                // Taking this bar as the high restarts the down count and adds to the up count
                // without a pivot search.
                Fall = 0;
                NewSwingHighPos = barNum;
                NewSwingHighHigh = prices[barNum].High;
                Rise++;
            }
            else if (NewSwingHighPos >= NewSwingLowPos && prices[barNum].Low <= NewSwingLowLow && Math.Abs(peakCode) < 2)
            {
                // Mirror for a bar whose low reaches the working swing low while the latest swing
                // is a high: an incoming high code becomes 2 for a code 3 bar, else -2; otherwise
                // the code becomes -1.
                if (peakCode == 1)
                {
                    if (prices[barNum].RF == 3)
                    {
                        peakCode = 2;
                        DeleteLast = false;
                    }
                    else
                    {
                        peakCode = -2;
                    }
                }
                else
                {
                    peakCode = -1;
                }
                if (NewSwingHighPos == NewSwingLowPos && prices[NewSwingHighPos].HighFirst == true)
                {
                    DeleteLast = true;
                }
                // Restart the up count and extend the down count.
                Rise = 0;
                NewSwingLowPos = barNum;
                NewSwingLowLow = prices[barNum].Low;
                Fall++;
            }
            return peakCode;

        }

/// <summary>
/// This procedure checks for a close and subsequently used to handle prices with unusual gaps and appear
/// to be in a process of extending there highs or low.  When prices are greater than the current swing
/// swing parameters will be unset.  This solves a problem that is difficult to detect with the previous
/// challenge logic.
/// Again, this calculation on exceeding a soon to be invalidated swing high is closer to the back tested logic.
/// </summary>
/// <param name="peakCode"></param>
/// <returns></returns>
        int CheckDoubleTopBottomRule(int peakCode)
        {
            // Acts only on codes 0 and ±1, and only for bars with code magnitude below 3.
            if (Math.Abs(peakCode) < 2)
            {
                // Matches only an exact equal of the committed swing high, compared as floating
                // point: last high 101.5 and bar high 101.5 qualify, 101.49 does not. The high
                // moves to this bar and DeleteLast is raised; -1 becomes -2, and 0 and 1 become 1.
                if (LastSwingHighPos > LastSwingLowPos && prices[barNum].High == LastSwingHighHigh
                        && Math.Abs(prices[barNum].RF) < 3)
                {
                    NewSwingHighPos = barNum;
                    NewSwingHighHigh = prices[barNum].High;
                    Fall = 0;
                    DeleteLast = true;
                    switch (peakCode)
                    {
                        case -1:
                            return -2;
                        case 0:
                        case 1:
                            return 1;
                    }
                }
                else if (LastSwingLowPos > LastSwingHighPos && prices[barNum].Low == LastSwingLowLow
                        && Math.Abs(prices[barNum].RF) < 3)
                {
                    // Mirror for an exact equal of the committed swing low: 1 becomes 2, and 0 and
                    // -1 become -1.
                    NewSwingLowPos = barNum;
                    NewSwingLowLow = prices[barNum].Low;
                    Rise = 0;
                    DeleteLast = true;
                    switch (peakCode)
                    {
                        case 1:
                            return 2;
                        case -1:
                        case 0:
                            return -1;
                    }
                }
            }
            return peakCode;
        }


    }
}
