using System;

namespace CaltaDex
{
    // KCD: the momentum histogram (KXKCD, KXPO less its 9-bar average), its peak-outs beyond the
    // peak-out line MaxVal of KEES.computeKCDMomentum, and its divergences with the price pivots.
    internal class KCD : MomentumDivergence
    {
        public KCD(int pivotSize, bool useInsides, int minSize, int bridgePivot, int shortCycle, int longCycle, int tolerance, int numBars,
            float slopeFilter, int sensitivity, float lineOfSight, float peakStdDev, float peakFixed, int bridgeFilter, double minMomValue,
            bool outsideRule, int maxBridgePeaks, bool useBridgeRules)
            : base(pivotSize, useInsides, minSize, bridgePivot, shortCycle, longCycle, tolerance, numBars, slopeFilter, sensitivity, lineOfSight,
                peakStdDev, (int)peakFixed, bridgeFilter, minMomValue, outsideRule, maxBridgePeaks, useBridgeRules)
        {
        }

        public float kxkcdval
        {
            get { return momentum(current); }
        }

        // How far the momentum peak that peaked out on this bar stood beyond its peak-out line; -1 when none did.
        public float KcdP
        {
            get { return peakOutBar < 0 ? -1 : Math.Abs(momentum(peakOutBar)) - vals(peakOutBar).MaxVal; }
        }

        // How many bars ago that momentum peak stands.
        public int KcdMP
        {
            get { return peakOutBar < 0 ? 0 : current - peakOutBar; }
        }

        public bool PosD
        {
            get { return posD; }
        }

        public bool NegD
        {
            get { return negD; }
        }

        public bool kcd(int barNum)
        {
            return run(barNum);
        }

        protected override void computeMomentum(int barNum)
        {
            DataBar d = data[barNum - 1];
            KEES.computeKCDMomentum(barNum, shortCycle, longCycle, sensitivity, percent, peakStdDev, ref data);
            d.KCD_SET(d.KEES_KSDIup, d.KEES_KSDIdown, d.KEES_KXPO, d.KEES_KXKCD, d.KEES_absKXKCD, d.KEES_maxVal, 0, 0, 0, 0, 0,
                d.KEES_lnClose, d.KEES_stdDev9, false, false, false, false, false, 0);
        }

        protected override MOM_VALUES vals(int i)
        {
            return data[i].KCDvals;
        }

        protected override float momentum(int i)
        {
            return data[i].KCDvals.kxkcd;
        }
    }
}
