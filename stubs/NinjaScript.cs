// Stand-in for NinjaTrader 8's NinjaTrader.NinjaScript namespace: the script base, the series a
// script reads and writes by bars ago, and the enums and attribute the scripts use.
using System;
using System.Collections.Generic;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.NinjaScript
{
    public enum State
    {
        SetDefaults,
        Configure,
        DataLoaded,
        Historical
    }

    public enum Calculate
    {
        OnBarClose,
        OnPriceChange
    }

    public enum Priority
    {
        High
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class NinjaScriptPropertyAttribute : Attribute
    {
    }

    public class NinjaScript
    {
        public string DisplayName { get; set; }
    }

    // One value a bar of the owner, read and written by bars ago ([0] is the current bar).
    public class Series<T>
    {
        private readonly List<T> values = new List<T>();

        public Series(Indicator owner)
        {
            for (int bar = 0; bar <= owner.CurrentBar; bar++)
                values.Add(default(T));
            owner.AddSlotOnEachBar(() => values.Add(default(T)));
        }

        public int Count { get { return values.Count; } }

        public T this[int barsAgo]
        {
            get { return values[Index(barsAgo)]; }
            set { values[Index(barsAgo)] = value; }
        }

        public void Reset(int barsAgo)
        {
            values[Index(barsAgo)] = default(T);
        }

        private int Index(int barsAgo)
        {
            int index = values.Count - 1 - barsAgo;
            if (barsAgo < 0 || index < 0)
                throw new ArgumentOutOfRangeException(nameof(barsAgo), barsAgo, "barsAgo is outside the bars loaded (" + values.Count + ")");
            return index;
        }
    }
}

namespace NinjaTrader.NinjaScript.PerformanceMetrics
{
    public class PerformanceMetricBase : NinjaScript
    {
    }
}
