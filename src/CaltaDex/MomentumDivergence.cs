using System;
using System.Collections.Generic;

namespace CaltaDex
{
    // What the momentum engines KCD and KPO share: their bars, the price pivots KSW finds on them,
    // the momentum peaks that peak out beyond the peak-out line, and the divergences between
    // two price pivots of a kind and the momentum peaks that match them.
    internal abstract class MomentumDivergence
    {
        // KEES.computeKCDMomentum gives the peak-out line from the bar after this one on.
        protected const int barsBeforeSignals = 67;

        protected List<DataBar> data;
        KSW mKSW;
        List<PricePeak> highPivots;
        List<PricePeak> lowPivots;

        // RequestOptions
        int pivotSize;
        bool useInsides;
        bool outsideRule;
        int minSize;
        int bridgePivot;
        protected int shortCycle;
        protected int longCycle;
        int tolerance;
        int numBars;
        float slopeFilter;
        protected int sensitivity;
        float lineOfSight;
        protected float peakStdDev;
        protected int percent;
        int bridgeFilter;
        double minMomValue;
        int maxBridgePeaks;
        bool useBridgeRules;

        int prevBarNum;
        int lastHighTaken;
        int lastLowTaken;
        int excursion;

        protected int current;
        protected int peakOutBar;
        protected bool posD;
        protected bool negD;
        bool isBridging;
        int divergeStart;
        int divergeEnd;
        bool newbar;

        public bool Newbar
        {
            get { return newbar; }
            set { newbar = value; }
        }

        public bool IsBridging
        {
            get { return isBridging; }
        }

        public int DivergeStart
        {
            get { return divergeStart; }
        }

        public int DivergeEnd
        {
            get { return divergeEnd; }
        }

        // Settings, where their names leave a choice open:
        // tolerance: how many bars a momentum peak may stand from its price pivot (the most extreme momentum that near matches it);
        // numBars: how many bars back the earlier pivot of a divergence may stand; minSize: how many bars apart the two pivots stand at least;
        // minMomValue: the least |momentum| the earlier momentum peak of a divergence needs, on its own side of zero;
        // slopeFilter: how much weaker the later momentum peak is at least, as a share of the earlier one;
        // lineOfSight: momentum between the two momentum peaks stays on its side of the line joining them, scaled by lineOfSight / 100;
        // useBridgeRules: whether a divergence may reach over intermediate pivots of its kind (it is then bridging), over at most
        // maxBridgePeaks of them, to the bridgePivot-th earlier pivot or beyond, with every pivot bridged at least bridgeFilter bars from both ends.
        protected MomentumDivergence(int pivotSize, bool useInsides, int minSize, int bridgePivot, int shortCycle, int longCycle, int tolerance, int numBars,
            float slopeFilter, int sensitivity, float lineOfSight, float peakStdDev, int percent, int bridgeFilter, double minMomValue, bool outsideRule,
            int maxBridgePeaks, bool useBridgeRules)
        {
            this.pivotSize = pivotSize;
            this.useInsides = useInsides;
            this.minSize = minSize;
            this.bridgePivot = bridgePivot;
            this.shortCycle = shortCycle;
            this.longCycle = longCycle;
            this.tolerance = tolerance;
            this.numBars = numBars;
            this.slopeFilter = slopeFilter;
            this.sensitivity = sensitivity;
            this.lineOfSight = lineOfSight;
            this.peakStdDev = peakStdDev;
            this.percent = percent;
            this.bridgeFilter = bridgeFilter;
            this.minMomValue = minMomValue;
            this.outsideRule = outsideRule;
            this.maxBridgePeaks = maxBridgePeaks;
            this.useBridgeRules = useBridgeRules;
            startOver();
        }

        void startOver()
        {
            data = new List<DataBar>();
            mKSW = new KSW(pivotSize, useInsides, ref data, outsideRule);
            highPivots = new List<PricePeak>();
            lowPivots = new List<PricePeak>();
            prevBarNum = 0;
            lastHighTaken = 0;
            lastLowTaken = 0;
            excursion = -1;
        }

        public bool loadData(float open, float high, float low, float close, int barNum, int date, DateTime time)
        {
            if (barNum == 1 && data.Count == 0)
            {
                data.Add(new DataBar(open, high, low, close, barNum, date, time));
                return true;
            }
            else if (data[data.Count - 1].BarNum == barNum)
            {
                // not new bar,  just reload the last bar with the new data
                data[data.Count - 1].Open = open;
                data[data.Count - 1].High = high;
                data[data.Count - 1].Low = low;
                data[data.Count - 1].Close = close;
                return true;
            }
            else if (data[data.Count - 1].BarNum < barNum)
            {
                data.Add(new DataBar(open, high, low, close, barNum, date, time));
                return true;
            }
            else if (data[data.Count - 1].BarNum > barNum)
            {
                // the bars restart: start over
                startOver();
                data.Add(new DataBar(open, high, low, close, barNum, date, time));
                return true;
            }
            return false;
        }

        // Sets the bar's momentum record, with its value and peak-out line.
        protected abstract void computeMomentum(int barNum);

        protected abstract MOM_VALUES vals(int i);

        protected abstract float momentum(int i);

        // A repeat call on the same bar refreshes its momentum only; pivots and signals are taken on a bar's first call.
        protected bool run(int barNum)
        {
            current = barNum - 1;
            newbar = barNum != prevBarNum;
            prevBarNum = barNum;
            computeMomentum(barNum);
            if (newbar)
            {
                peakOutBar = -1;
                posD = false;
                negD = false;
                isBridging = false;
                findPeakOut();
                if (current > 0)
                    findPivots();
            }
            return barNum > barsBeforeSignals;
        }

        // A momentum peak has peaked out when momentum, beyond its peak-out line, comes back inside it (or crosses zero).
        void findPeakOut()
        {
            float m = momentum(current);
            float line = vals(current).MaxVal;
            bool beyond = line > 0 && Math.Abs(m) > line;
            if (excursion >= 0 && !(beyond && (m > 0) == (momentum(excursion) > 0)))
            {
                peakOutBar = excursion;
                excursion = -1;
            }
            if (beyond && (excursion < 0 || Math.Abs(m) > Math.Abs(momentum(excursion))))
                excursion = current;
        }

        // A price pivot stands once the swing has turned: a high once a low follows it, a low once a high follows it.
        void findPivots()
        {
            mKSW.runBrivovikSwing(current);
            int high = mKSW.LastSwingHighPos;
            int low = mKSW.LastSwingLowPos;
            if (low > high && high > lastHighTaken)
            {
                lastHighTaken = high;
                takePivot(highPivots, high, true);
            }
            if (high > low && low > lastLowTaken)
            {
                lastLowTaken = low;
                takePivot(lowPivots, low, false);
            }
        }

        void takePivot(List<PricePeak> pivots, int p, bool high)
        {
            pivots.Add(new PricePeak(p + 1, data[p].Date2, current + 1, data[current].Date2));
            int last = pivots.Count - 1;
            for (int k = last - 1; k >= 0 && last - 1 - k <= maxBridgePeaks; k--)
            {
                int e = pivots[k].pBarNum - 1;
                if (p - e > numBars)
                    break;
                bool bridging = k < last - 1;
                if (bridging && (!useBridgeRules || last - k < bridgePivot
                    || pivots[k + 1].pBarNum - 1 - e < bridgeFilter || p - (pivots[last - 1].pBarNum - 1) < bridgeFilter))
                    continue;
                if (isDivergence(e, p, high))
                {
                    posD = high;
                    negD = !high;
                    isBridging = bridging;
                    divergeStart = e + 1;
                    divergeEnd = p + 1;
                    return;
                }
            }
        }

        // A higher price high on a weaker momentum peak, or a lower price low on a weaker momentum low.
        bool isDivergence(int e, int p, bool high)
        {
            float side = high ? 1 : -1;
            float priceMove = high ? data[p].High - data[e].High : data[e].Low - data[p].Low;
            if (p - e < minSize || priceMove <= 0)
                return false;
            int m1 = momentumPeak(e, high);
            int m2 = momentumPeak(p, high);
            float v1 = momentum(m1);
            float v2 = momentum(m2);
            if (m1 >= m2 || side * v1 <= 0 || side * v1 < minMomValue || side * (v1 - v2) / Math.Abs(v1) < slopeFilter)
                return false;
            for (int i = m1 + 1; i < m2; i++)
            {
                float line = v1 + (v2 - v1) * (i - m1) / (m2 - m1);
                if (side * momentum(i) > side * line * lineOfSight / 100)
                    return false;
            }
            return true;
        }

        int momentumPeak(int p, bool high)
        {
            int peak = p;
            for (int i = Math.Max(0, p - tolerance); i <= Math.Min(current, p + tolerance); i++)
            {
                if (high ? momentum(i) > momentum(peak) : momentum(i) < momentum(peak))
                    peak = i;
            }
            return peak;
        }
    }
}
