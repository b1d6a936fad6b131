/*
 * Holds one set of values on a mutable object: eight integer bar numbers, ten floats and fifteen
 * flags, each read and written through a property over its own private field. None of the
 * accessors checks, converts or links values, so whatever a caller writes is exactly what the next
 * read returns. The parameterless constructor sets nothing, so every value starts at 0, 0f or
 * false until assigned.
 */
using NinjaTrader.Cbi;

namespace CaltaDex
{
    class MOM_VALUES
    {
        /// <summary>
        /// Like every property in this class, the getter and setter pass the field straight through
        /// with no range check.
        /// </summary>
        private int matchingPeak;
        public int MatchingPeak
        {
            get
            {
                return matchingPeak;
            }
            set
            {
                matchingPeak = value;
            }
        }

        /// <summary>
        /// Bar numbers are plain ints with no check that they refer to an existing bar; an
        /// unassigned one reads as 0.
        /// </summary>
        private int lowBarNum;
        public int LowBarNum
        {
            get
            {
                return lowBarNum;
            }
            set
            {
                lowBarNum = value;
            }
        }

        private int highBarNum;
        public int HighBarNum
        {
            get
            {
                return highBarNum;
            }
            set
            {
                highBarNum = value;
            }
        }

        /// <summary>
        /// The synthetic and histogram bar numbers are stored independently of LowBarNum and
        /// HighBarNum; setting one pair never updates the other.
        /// </summary>
        private int synthLowBarNum;
        public int SynthLowBarNum
        {
            get
            {
                return synthLowBarNum;
            }
            set
            {
                synthLowBarNum = value;
            }
        }

        private int synthHighBarNum;
        public int SynthHighBarNum
        {
            get
            {
                return synthHighBarNum;
            }
            set
            {
                synthHighBarNum = value;
            }
        }

        private int histoLBarNum;
        public int HistoLBarNum
        {
            get
            {
                return histoLBarNum;
            }
            set
            {
                histoLBarNum = value;
            }
        }

        private int histoHBarNum;
        public int HistoHBarNum
        {
            get
            {
                return histoHBarNum;
            }
            set
            {
                histoHBarNum = value;
            }
        }

        /// <summary>
        /// Defaults to 0 until a caller assigns it; nothing here resets it between uses.
        /// </summary>
        private int divThisBar;
        public int DivThisBar
        {
            get
            {
                return divThisBar;
            }
            set
            {
                divThisBar = value;
            }
        }

        /// <summary>
        /// The field and property names differ only in letter case, here and for the other
        /// capitalised fields; both refer to one stored value because the accessor adds nothing.
        /// </summary>
        private float KXPO;
        public float kxpo
        {
            get
            {
                return KXPO;
            }
            set
            {
                KXPO = value;
            }
        }

        private float KXKCD;
        public float kxkcd
        {
            get
            {
                return KXKCD;
            }
            set
            {
                KXKCD = value;
            }
        }

        /// <summary>
        /// No ordering is enforced between MinVal and MaxVal, so MinVal may hold a larger number
        /// than MaxVal if a caller writes it that way.
        /// </summary>
        private float minVal;
        public float MinVal
        {
            get
            {
                return minVal;
            }
            set
            {
                minVal = value;
            }
        }

        /// <summary>
        /// AbsKXKCD is stored separately from kxkcd and is not derived from it; a caller that
        /// changes one must set the other itself to keep them consistent.
        /// </summary>
        private float absKXKCD;
        public float AbsKXKCD
        {
            get
            {
                return absKXKCD;
            }
            set
            {
                absKXKCD = value;
            }
        }

        /// <summary>
        /// Likewise AbsKXPO is independent of kxpo, with no sign handling here.
        /// </summary>
        private float absKXPO;
        public float AbsKXPO
        {
            get
            {
                return absKXPO;
            }
            set
            {
                absKXPO = value;
            }
        }

        /// <summary>
        /// kSDIup and kSDIdown are two separate values; neither is derived from the other.
        /// </summary>
        private float KSDIup;
        public float kSDIup
        {
            get
            {
                return KSDIup;
            }
            set
            {
                KSDIup = value;
            }
        }

        private float KSDIdown;
        public float kSDIdown
        {
            get
            {
                return KSDIdown;
            }
            set
            {
                KSDIdown = value;
            }
        }

        private float maxVal;
        public float MaxVal
        {
            get
            {
                return maxVal;
            }
            set
            {
                maxVal = value;
            }
        }

        /// <summary>
        /// Stored as given; no logarithm is taken in this class.
        /// </summary>
        private float lnClose;
        public float LnClose
        {
            get
            {
                return lnClose;
            }
            set
            {
                lnClose = value;
            }
        }

        /// <summary>
        /// Stored as given; no window or deviation is computed here.
        /// </summary>
        private float stdDev9;
        public float StdDev9
        {
            get
            {
                return stdDev9;
            }
            set
            {
                stdDev9 = value;
            }
        }

        /// <summary>
        /// First group of seven flags, all false until set.
        /// </summary>
        private bool KPIret;
        public bool kPIret
        {
            get
            {
                return KPIret;
            }
            set
            {
                KPIret = value;
            }
        }

        private bool KPIhPeak;
        public bool kPIhPeak
        {
            get
            {
                return KPIhPeak;
            }
            set
            {
                KPIhPeak = value;
            }
        }

        /// <summary>
        /// DelPivot is independent of the other flags; setting it clears or changes nothing else.
        /// </summary>
        private bool delPivot;
        public bool DelPivot
        {
            get
            {
                return delPivot;
            }
            set
            {
                delPivot = value;
            }
        }

        /// <summary>
        /// The _out flags are separate fields from kPIret and kPIhPeak, so writing one pair leaves
        /// the other unchanged.
        /// </summary>
        private bool KPIret_out;
        public bool kPIret_out
        {
            get
            {
                return KPIret_out;
            }
            set
            {
                KPIret_out = value;
            }
        }

        private bool KPIhPeak_out;
        public bool kPIhPeak_out
        {
            get
            {
                return KPIhPeak_out;
            }
            set
            {
                KPIhPeak_out = value;
            }
        }

        private bool KPIhigh;
        public bool kPIhigh
        {
            get
            {
                return KPIhigh;
            }
            set
            {
                KPIhigh = value;
            }
        }

        private bool KPIlow;
        public bool kPIlow
        {
            get
            {
                return KPIlow;
            }
            set
            {
                KPIlow = value;
            }
        }

        /// <summary>
        /// Second group: seven flags with the same names plus _2, each with its own field, so the
        /// two groups never share or copy values.
        /// </summary>
        private bool KPIret_2;
        public bool kPIret_2
        {
            get
            {
                return KPIret_2;
            }
            set
            {
                KPIret_2 = value;
            }
        }

        private bool KPIhPeak_2;
        public bool kPIhPeak_2
        {
            get
            {
                return KPIhPeak_2;
            }
            set
            {
                KPIhPeak_2 = value;
            }
        }

        private bool delPivot_2;
        public bool DelPivot_2
        {
            get
            {
                return delPivot_2;
            }
            set
            {
                delPivot_2 = value;
            }
        }

        private bool KPIret_out_2;
        public bool kPIret_out_2
        {
            get
            {
                return KPIret_out_2;
            }
            set
            {
                KPIret_out_2 = value;
            }
        }

        private bool KPIhPeak_out_2;
        public bool kPIhPeak_out_2
        {
            get
            {
                return KPIhPeak_out_2;
            }
            set
            {
                KPIhPeak_out_2 = value;
            }
        }

        private bool KPIhigh_2;
        public bool kPIhigh_2
        {
            get
            {
                return KPIhigh_2;
            }
            set
            {
                KPIhigh_2 = value;
            }
        }

        private bool KPIlow_2;
        public bool kPIlow_2
        {
            get
            {
                return KPIlow_2;
            }
            set
            {
                KPIlow_2 = value;
            }
        }

        /// <summary>
        /// Standalone flag outside both groups; false until assigned.
        /// </summary>
        private bool hasPO;
        public bool HasPO
        {
            get
            {
                return hasPO;
            }
            set
            {
                hasPO = value;
            }
        }

        /// <summary>
        /// Empty on purpose of the code as shown: all fields keep their type defaults.
        /// </summary>
        public MOM_VALUES()
        {
        }
    }
}
