/*
 * Keeps a list of price bars numbered from 1 and, one bar at a time, computes a trailing stop
 * level. It also computes the mean and population standard deviation of the current bar's high-low
 * spread together with the Strd3 values of earlier bars. loadData appends, updates or restarts the
 * list as bar numbers arrive. kstop must then run for each bar in ascending order, because it
 * reads the pO, oscl and Strd3 already stored on earlier bars and carries the previous bar's low,
 * high and stop between calls in fields. ReCalcStop redoes the mean and spread for one bar from
 * stored Strd3 values, and getVal and getRevVal turn a bar's stored values into an offset from its
 * stop.
 */
using System;
using System.Collections.Generic;
using NinjaTrader.Cbi;

namespace CaltaDex
{
    class DevStops
    {
        /// <summary>
        /// Read as data[barNum - 1] throughout, so bar numbers must run 1, 2, 3 without gaps for
        /// that index to land on the bar; loadData appends any larger number without checking for a
        /// gap.
        /// </summary>
        public List<DataBar> data = new List<DataBar>();
        /// <summary>
        /// Reset to false at the start of every kstop call and set true only when barNum exceeds
        /// both 5 and twice numBars.
        /// </summary>
        public bool suffData;

        /// <summary>
        /// The prev fields hold the previous bar's low, high and stop while kstop works on the
        /// current bar.
        /// </summary>
        private float prevLow;
        private float prevHigh;
        private float prevPO;
        /// <summary>
        /// The tempprev fields stage values that the next kstop call commits into the prev fields,
        /// so a repeated call on the same bar keeps using the earlier bar's low and high.
        /// </summary>
        private float tempprevLow;
        private float tempprevHigh;
        private float tempprevPO;
        private int prevDate;
        private int tempprevDate;

        /// <summary>
        /// Window length for the spread mean and deviation in kstop and ReCalcStop.
        /// </summary>
        private int numBars;
        /// <summary>
        /// sBars and fBars are the window lengths of the two close-price averages whose comparison
        /// picks the stop direction in kstop.
        /// </summary>
        private int sBars;
        private int fBars;

        /// <summary>
        /// Last bar number kstop handled: a larger barNum marks a new bar, and an equal one marks a
        /// recalculation of the same bar.
        /// </summary>
        private int prevBarNum;

        private bool intraday;

        private bool prevOscl;
        private bool tempprevOscl;

        private bool d3NB;

        public DevStops(int num, int bSMA, int bFMA, bool intra)
        {
            numBars = num;
            sBars = bSMA;
            fBars = bFMA;
            intraday = intra;
            prevLow = 0.0f;
            prevHigh = 0.0f;
            prevPO = 0.0f;
            tempprevLow = 0.0f;
            tempprevHigh = 0.0f;
            tempprevPO = 0.0f;
            d3NB = false;
            prevBarNum = 0;
        }

        ~DevStops()
        {
            data = new List<DataBar>();
        }

        /// <summary>
        /// Bar number equal to the last bar's number updates open, high, low and close in place,
        /// leaving date as first stored; a larger number appends; a smaller one discards the list
        /// and starts again with this bar. Example: with last bar 7, a call with 7 updates, 8
        /// appends, and 3 leaves a one-bar list. The list must already hold a bar unless barNum is
        /// 1, since the later branches read the last element.
        /// </summary>
        public bool loadData(float open, float high, float low, float close, int barNum, int date)
        {
            if (barNum == 1 && data.Count == 0)
            {
                data.Add(new DataBar(open, high, low, close, barNum, date));
                return true;
            }
            else if (data[data.Count - 1].BarNum == barNum)
            {
                if (data[data.Count - 1].Open != open)
                {
                    data[data.Count - 1].Open = open;
                }
                if (data[data.Count - 1].High != high)
                {
                    data[data.Count - 1].High = high;
                }
                if (data[data.Count - 1].Low != low)
                {
                    data[data.Count - 1].Low = low;
                }
                if (data[data.Count - 1].Close != close)
                {
                    data[data.Count - 1].Close = close;
                }
                return true;
            }
            else if (data[data.Count - 1].BarNum < barNum)
            {
                data.Add(new DataBar(open, high, low, close, barNum, date));
                return true;
            }
            else if (data[data.Count - 1].BarNum > barNum)
            {
                data = new List<DataBar>();
                data.Add(new DataBar(open, high, low, close, barNum, date));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the stop for barNum from the previous bar's stop and direction plus the current
        /// bar's prices, then stores it on data[barNum - 1] and returns suffData. data must already
        /// hold at least barNum bars.
        /// </summary>
        public bool kstop(int barNum)
        {
            int j;
            // i points at the previous bar, iLess2 two bars back and iLess1 at the current bar,
            // all as zero-based list indexes.
            int i = barNum - 1 - 1;
            int iLess2 = barNum - 1 - 2;
            int iLess1 = barNum - 1;
            float low, high;
            float FMA = 0;
            float SMA;
            float ratio = 0;
            float range = 0;
            float peakOutRange = 0;
            bool F_GT_S = false;

            suffData = false;

            // i is -1 only for barNum 0, which leaves nothing to compute.
            if (i == -1)
            {
                return false;
            }
            // Only the first call for a new bar stages the previous bar's low and high; repeat
            // calls for the same bar skip this, so the staged values stay put.
            if (barNum > 1 && barNum > prevBarNum)
            {
                tempprevLow = data[barNum - 2].Low;
                tempprevHigh = data[barNum - 2].High;
            }

            // Commits staged values when the list entry at barNum - 1 carries this bar number;
            // otherwise the three indexes shift back one so they land one entry earlier.
            if (barNum == 1 || barNum == data[barNum - 1].BarNum)
            {
                prevLow = tempprevLow;
                prevHigh = tempprevHigh;
                prevPO = tempprevPO;
            }
            else
            {
                i--;
                iLess2--;
                iLess1--;
            }
            // Example: barNum 3 with sBars 5 averages data[0] through data[2]; FMA serves here as
            // the running sum before being reset.
            int barsFromBeginning = Math.Min(barNum, sBars); //calculate SMA for recent bars closed prices - FOR TRAILING LOSS FILTER ONLY
            for (j = barNum - barsFromBeginning; j != barNum; j++)
            {
                FMA += data[j].Close;
            }
            SMA = FMA / barsFromBeginning;

            FMA = 0;
            barsFromBeginning = Math.Min(barNum, fBars); //calculate FMA for recent bars closed prices - FOR TRAILING LOSS FILTER ONLY
            for (j = barNum - barsFromBeginning; j != barNum; j++)
            {
                FMA += data[j].Close;
            }

            // The test is strictly greater, so equal averages take the low-side branch below.
            if ((FMA / barsFromBeginning) > SMA)
            {
                F_GT_S = true;
            }

            // Example: prevLow 10, current low 11 and a close two bars back of 9.5 give low 9.5.
            if (barNum > 2)
            {
                low = min3(prevLow, data[barNum - 1].Low, data[iLess2].Close);
                high = max3(prevHigh, data[barNum - 1].High, data[iLess2].Close);
            }
            else
            {
                low = data[barNum - 1].Low;
                high = data[barNum - 1].High;
            }

            // Stays the current close unless the window test below has enough bars to switch it to
            // the previous stop.
            float d2tr = data[barNum - 1].Close; //This is (in effect) d2(Input) for trailing SAR logic

            float ktr = high - low;

            // ratio is the mean of ktr and the numBars - 1 preceding Strd3 values; peakOutRange is
            // their population standard deviation. Example with numBars 3: ktr 4 and earlier
            // values 2 and 3 give ratio 3, range 1 + 1 + 0 = 2, and peakOutRange sqrt(2/3) ≈
            // 0.816.
            if (barNum > 5 && barNum > numBars)
            {
                if (barNum > (2 * numBars))
                {
                    suffData = true;
                }
                ratio = ktr;
                for (j = iLess1 - (numBars - 1); j < iLess1; j++)
                {
                    ratio += data[j].Strd3;
                }
                ratio = ratio / numBars;
                range = (float)Math.Pow(ktr - ratio, 2);

                for (j = iLess1 - (numBars - 1); j != iLess1; j++)
                {
                    range += (float)Math.Pow(data[j].Strd3 - ratio, 2);
                }
                peakOutRange = (float)Math.Sqrt(range / numBars);
                d2tr = data[i].pO;
            }

            // The stop keeps its value only if the previous bar's oscl matches this direction and
            // the stop is already at or beyond the current high (or low); otherwise it moves to
            // that high or low, so within one direction it only moves outward. Example, upward:
            // previous stop 105, high 103, oscl true keeps 105, while high 107 gives 107.
            if (F_GT_S)
            {
                if (data[i].oscl == false || d2tr < data[barNum - 1].High)
                {
                    d2tr = data[barNum - 1].High;
                }
            }
            else
            {
                if (data[i].oscl == true || d2tr > data[barNum - 1].Low)
                {
                    d2tr = data[barNum - 1].Low;
                }
            }

            // Here d2tr, ktr and F_GT_S take the first, second and fifth positions, the same
            // positions in which ReCalcStop passes back pO, Strd3 and oscl.
            data[barNum - 1].KStop_SET(d2tr, ktr, ratio, peakOutRange, F_GT_S);
            data[barNum - 1].KaosRatioTR = ktr;

            // The first bar has no predecessor, so its own low and high are staged for the next
            // call.
            if (barNum == 1)
            {
                tempprevLow = data[barNum - 1].Low;
                tempprevHigh = data[barNum - 1].High;
            }

            // The next kstop call commits this into prevPO.
            tempprevPO = d2tr;

            prevBarNum = barNum;
            return suffData;
        }

        /// <summary>
        /// Averages Strd3 over the numBars bars ending at barNum, including that bar, and takes
        /// their population standard deviation. It then rewrites the bar while passing back its
        /// existing pO, Strd3 and oscl. Unlike kstop, the current bar contributes its stored Strd3
        /// rather than a freshly computed spread. barNum must be at least numBars, or the first
        /// index goes negative.
        /// </summary>
        public void ReCalcStop(int barNum)
        {
            int j;
            float ratio = 0;
            float avgRatio = 0;
            float range = 0;
            int i = barNum - 1;

            ratio = data[barNum - 1].Strd3;
            for (j = i - (numBars - 1); j <= i; j++)
            {
                avgRatio += data[j].Strd3;
            }
            avgRatio /= numBars;
            range = (float)Math.Pow(ratio - avgRatio, 2);
            for (j = i - (numBars - 1); j < i; j++)
            {
                range += (float)Math.Pow(data[j].Strd3 - avgRatio, 2);
            }
            // ratio now holds the standard deviation, not the spread value read above.
            ratio = (float)Math.Sqrt(range / numBars);
            data[barNum - 1].KStop_SET(data[barNum - 1].pO, data[barNum - 1].Strd3, avgRatio, ratio, data[barNum - 1].oscl);
        }

        /// <summary>
        /// Offset is Satr3 + Sdtr3 × value, subtracted from pO when oscl is true and added
        /// otherwise. Example: pO 100, Satr3 2, Sdtr3 0.5, value 2 gives offset 3, so 97 with oscl
        /// true and 103 without.
        /// </summary>
        public float getVal(float value, int barNum)
        {
            int i = barNum - 1;
            float temp = data[i].pO;

            float tempVal = data[i].Satr3 + data[i].Sdtr3 * value;
            if (data[i].oscl)
            {
                temp -= tempVal;
            }
            else
            {
                temp += tempVal;
            }

            return temp;
        }

        /// <summary>
        /// Returns the same offset as getVal, with no stop level or direction applied.
        /// </summary>
        public float getRevVal(float value, int barNum)
        {
            int i = barNum - 1;
            float temp;

            temp = data[i].Satr3 + data[i].Sdtr3 * value;

            return temp;
        }

        /// <summary>
        /// On ties the earlier argument is kept.
        /// </summary>
        private float min3(float a, float b, float c)
        {
            float min = a;

            if (b < a)
            {
                min = b;
            }
            if (c < min)
            {
                min = c;
            }
            return min;
        }

        private float max3(float a, float b, float c)
        {
            float max = a;
            if (b > a)
            {
                max = b;
            }
            if (c > max)
            {
                max = c;
            }

            return max;
        }

    }
}
