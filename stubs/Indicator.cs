// Stand-in for NinjaTrader 8's Indicator base class, and for the part NinjaTrader plays with an
// indicator: SetState moves it through its states and AddBar hands it the next bar. Draw objects,
// alerts, sounds and mails are kept on it (none leaves the machine); its licence check always refuses.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Indicators
{
    public record Notice(string Kind, string Text, string Recipient);

    public class Indicator : NinjaScript
    {
        private readonly List<Action> addSlots = new List<Action>();
        private readonly Dictionary<int, Series<double>> averageTrueRanges = new Dictionary<int, Series<double>>();
        private readonly Dictionary<int, int> averageTrueRangeBars = new Dictionary<int, int>();

        public Indicator()
        {
            Open = new Series<double>(this);
            High = new Series<double>(this);
            Low = new Series<double>(this);
            Close = new Series<double>(this);
            Time = new Series<DateTime>(this);
        }

        public State State { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Calculate Calculate { get; set; }
        public bool IsOverlay { get; set; }
        public bool DisplayInDataBox { get; set; }
        public bool DrawOnPricePanel { get; set; }
        public bool DrawHorizontalGridLines { get; set; }
        public bool DrawVerticalGridLines { get; set; }
        public bool PaintPriceMarkers { get; set; }
        public ScaleJustification ScaleJustification { get; set; }
        public bool IsSuspendedWhileInactive { get; set; }

        public List<Series<double>> Values { get; } = new List<Series<double>>();
        public List<Plot> Plots { get; } = new List<Plot>();
        public Series<double> Open { get; }
        public Series<double> High { get; }
        public Series<double> Low { get; }
        public Series<double> Close { get; }
        public Series<DateTime> Time { get; }
        public int CurrentBar { get; private set; } = -1;
        public bool IsFirstTickOfBar { get; private set; }
        public double TickSize { get; set; } = 0.25;
        public BarsPeriod BarsPeriod { get; } = new BarsPeriod();
        public Bars Bars { get; } = new Bars();
        public Instrument Instrument { get; } = new Instrument();

        public Dictionary<string, DrawObject> DrawObjects { get; } = new Dictionary<string, DrawObject>();
        public List<Notice> Notices { get; } = new List<Notice>();

        protected virtual void OnStateChange()
        {
        }

        protected virtual void OnBarUpdate()
        {
        }

        public void SetState(State state)
        {
            // Any state is taken in any order with no check, whereas NinjaTrader itself steps a
            // script through its states in sequence.
            State = state;
            OnStateChange();
        }

        public void AddBar(DateTime time, double open, double high, double low, double close)
        {
            CurrentBar++;
            Bars.Count = CurrentBar + 1;
            foreach (Action addSlot in addSlots)
                addSlot();
            Time[0] = time;
            Open[0] = open;
            High[0] = high;
            Low[0] = low;
            Close[0] = close;
            IsFirstTickOfBar = true;
            // One OnBarUpdate per bar, with IsFirstTickOfBar always true and Calculate ignored,
            // whereas NinjaTrader calls it on every tick or price change unless Calculate is
            // OnBarClose.
            OnBarUpdate();
        }

        internal void AddSlotOnEachBar(Action addSlot)
        {
            addSlots.Add(addSlot);
        }

        protected void AddPlot(Stroke stroke, PlotStyle plotStyle, string name)
        {
            Plots.Add(new Plot(stroke, plotStyle, name));
            Values.Add(new Series<double>(this));
        }

        public void Print(object value)
        {
            Console.WriteLine(value);
        }

        public void Alert(string id, Priority priority, string message, string soundLocation, int rearmSeconds, Brush backBrush, Brush foreBrush)
        {
            Notify("Alert", message, "");
        }

        public void PlaySound(string soundLocation)
        {
            Notify("Sound", soundLocation, "");
        }

        public void SendMail(string to, string subject, string text)
        {
            Notify("Mail", subject + ": " + text, to);
        }

        private void Notify(string kind, string text, string recipient)
        {
            Notices.Add(new Notice(kind, text, recipient));
            Print(kind + " " + recipient + ": " + text);
        }

        public void RemoveDrawObject(string tag)
        {
            DrawObjects.Remove(tag);
        }

        public void VendorLicense(string vendor, string product, string url, string email)
        {
            VendorLicense(vendor, product, url, email, null);
        }

        // No licence can be had here: the check refuses every script, as NinjaTrader disables an unlicensed one.
        public void VendorLicense(string vendor, string product, string url, string email, Func<bool> customLicense)
        {
            throw new UnauthorizedAccessException("VendorLicense refused: no licence of " + vendor + " for " + product + " on this machine");
        }

        // Average of the true ranges of the last period bars (fewer at the start).
        public Series<double> ATR(int period)
        {
            if (!averageTrueRanges.ContainsKey(period))
            {
                averageTrueRanges[period] = new Series<double>(this);
                averageTrueRangeBars[period] = 0;
            }
            Series<double> atr = averageTrueRanges[period];
            for (int bar = averageTrueRangeBars[period]; bar <= CurrentBar; bar++)
            {
                int barsAgo = CurrentBar - bar;
                int count = Math.Min(period, bar + 1);
                double sum = 0;
                for (int i = barsAgo; i < barsAgo + count; i++)
                    sum += i == CurrentBar ? High[i] - Low[i] : Math.Max(High[i], Close[i + 1]) - Math.Min(Low[i], Close[i + 1]);
                atr[barsAgo] = sum / count;
            }
            averageTrueRangeBars[period] = CurrentBar + 1;
            return atr;
        }
    }
}
