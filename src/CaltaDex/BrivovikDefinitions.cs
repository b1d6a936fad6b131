// beginning of CaltaDex namespace
namespace CaltaDex
{
    internal class BrivovikFDTswing
    {
        public int barnumber;
        public double price;
        public bool KeeSwing;

        /// <summary>
        /// KeeSwing always starts false; callers supply only price and bar number.
        /// </summary>
        public BrivovikFDTswing(double Price, int BarNumber)
        { barnumber = BarNumber; price = Price; KeeSwing = false; }
    }

    internal class peakMatches
    {
        // momentum peaks and price peaks cross correlation data
        public int PricePeakIndex;      // index (array address) into array of price peaks
        public int MomentumPeakIndex;   // index (array address) into array of momentum peaks
        /// <summary>
        /// Pairs one price peak with one momentum peak by their array indices.
        /// </summary>
        public peakMatches(int ppi, int mpi) {PricePeakIndex = ppi; MomentumPeakIndex = mpi;}
    }
}
