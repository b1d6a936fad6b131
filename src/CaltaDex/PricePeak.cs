/*
 * Plain holder for two bar numbers and two dates; the constructor copies its four arguments into
 * public fields without checking them.
 */
using System;

namespace CaltaDex
{
    public class PricePeak
    {
        public int pBarNum;
        public DateTime pDate;
        public int cBarNum;
        public DateTime cDate;

        public PricePeak(int pBarNum, DateTime pDate, int cBarNum, DateTime cDate)
        {
            this.pBarNum = pBarNum;
            this.pDate = pDate;
            this.cBarNum = cBarNum;
            this.cDate = cDate;
        }


    }
}
