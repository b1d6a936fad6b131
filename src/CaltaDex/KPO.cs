using System;

namespace CaltaDex
{
    // KPO: the momentum oscillator (KXPO of KEES.computeKCDMomentum), its peak-outs beyond its own
    // peak-out line on |KXPO| (never below fixedPOline), and its divergences with the price pivots.
    internal class KPO : MomentumDivergence
    {
        // bars in the average and standard deviation of |KXPO|, as computeKCDMomentum takes for |KXKCD|
        const int lineBars = 55;

        float fixedPOline;

        public KPO(int pivotSize, bool useInsides, int minSize, int bridgePivot, int shortCycle, int longCycle, int tolerance, int numBars,
            float slopeFilter, int sensitivity, float lineOfSight, float peakStdDev, int percent, float fixedPOline, int bridgeFilter,
            double minHistoValue, bool outsideRule, int maxBridgePeaks, bool useBridgeRules)
            : base(pivotSize, useInsides, minSize, bridgePivot, shortCycle, longCycle, tolerance, numBars, slopeFilter, sensitivity, lineOfSight,
                peakStdDev, percent, bridgeFilter, minHistoValue, outsideRule, maxBridgePeaks, useBridgeRules)
        {
            this.fixedPOline = fixedPOline;
        }

        public float kxpoval
        {
            get { return momentum(current); }
        }

        // Whether the momentum peak that peaked out on this bar is a high one.
        public bool HPeak
        {
            get { return peakOutBar >= 0 && momentum(peakOutBar) > 0; }
        }

        // How many bars ago the momentum peak that peaked out on this bar stands; -1 when none did.
        public int PeakOutHisto
        {
            get { return peakOutBar < 0 ? -1 : current - peakOutBar; }
        }

        public bool KPOPosD
        {
            get { return posD; }
        }

        public bool KPONegD
        {
            get { return negD; }
        }

        public bool kpo(int barNum)
        {
            return run(barNum);
        }

        protected override void computeMomentum(int barNum)
        {
            DataBar d = data[barNum - 1];
            KEES.computeKCDMomentum(barNum, shortCycle, longCycle, sensitivity, percent, peakStdDev, ref data);
            d.KPO_SET(d.KEES_KSDIup, d.KEES_KSDIdown, d.KEES_KXPO, fixedPOline, Math.Abs(d.KEES_KXPO), peakOutLine(barNum), 0, 0, 0, 0, 0,
                d.KEES_lnClose, d.KEES_stdDev9, false, false, false, false, false, 0);
        }

        // MaxVal = Max(fixedPOline, average |KXPO| + peakStdDev x its standard deviation), from the bar KCD's line starts on.
        float peakOutLine(int barNum)
        {
            if (barNum <= barsBeforeSignals)
                return 0f;
            int first = barNum - lineBars;
            float avg = 0f;
            for (int i = first; i < barNum; i++)
                avg += Math.Abs(data[i].KEES_KXPO);
            avg /= lineBars;
            float stdDev = 0f;
            for (int i = first; i < barNum; i++)
                stdDev += (float)Math.Pow(Math.Abs(data[i].KEES_KXPO) - avg, 2);
            stdDev = (float)Math.Sqrt(stdDev / lineBars);
            return Math.Max(fixedPOline, avg + peakStdDev * stdDev);
        }

        protected override MOM_VALUES vals(int i)
        {
            return data[i].KPOvals;
        }

        protected override float momentum(int i)
        {
            return data[i].KPOvals.kxpo;
        }
    }
}
