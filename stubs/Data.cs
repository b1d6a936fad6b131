// Stand-in for NinjaTrader 8's instrument and bars types (NinjaTrader.Cbi, NinjaTrader.Data).
// Only the members the scripts under src/ call; the host sets them before it runs a script.
namespace NinjaTrader.Cbi
{
    public class MasterInstrument
    {
        public string Name { get; set; } = "ES";
    }

    public class Instrument
    {
        public MasterInstrument MasterInstrument { get; } = new MasterInstrument();
    }
}

namespace NinjaTrader.Data
{
    public enum BarsPeriodType
    {
        Tick,
        Range,
        Second,
        Minute,
        Day,
        Week,
        Month,
        Year
    }

    public class BarsPeriod
    {
        public BarsPeriodType BarsPeriodType { get; set; } = BarsPeriodType.Minute;
    }

    public class BarsType : NinjaTrader.NinjaScript.NinjaScript
    {
    }

    public class Bars
    {
        public int Count { get; internal set; }
        public BarsType BarsType { get; } = new BarsType { DisplayName = "Minute" };
    }
}
