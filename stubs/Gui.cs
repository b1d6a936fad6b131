// Stand-in for NinjaTrader 8's NinjaTrader.Gui namespaces: strokes, plots, fonts and the brush
// serializer. Only the members the scripts under src/ call.
using System.Globalization;
using System.Windows.Media;

namespace NinjaTrader.Gui
{
    public enum PlotStyle
    {
        Hash,
        TriangleUp
    }

    public enum DashStyleHelper
    {
        Solid
    }

    public class Stroke
    {
        public Stroke(Brush brush) { Brush = brush; }

        public Brush Brush { get; }
    }

    public static class Serialize
    {
        // A brush is kept as its colour, #AARRGGBB.
        public static string BrushToString(Brush brush)
        {
            return ((SolidColorBrush)brush).ToString();
        }

        public static Brush StringToBrush(string text)
        {
            uint argb = uint.Parse(text.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new SolidColorBrush(new Color((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
        }
    }
}

namespace NinjaTrader.Gui.Chart
{
    public enum ScaleJustification
    {
        Left,
        Right
    }

    public class Plot
    {
        public Plot(Stroke stroke, NinjaTrader.Gui.PlotStyle plotStyle, string name)
        {
            Pen = new Pen(stroke.Brush);
            PlotStyle = plotStyle;
            Name = name;
        }

        public Pen Pen { get; }
        public NinjaTrader.Gui.PlotStyle PlotStyle { get; }
        public string Name { get; }
    }
}

namespace NinjaTrader.Gui.Tools
{
    public class SimpleFont
    {
        public SimpleFont(string family, double size)
        {
            Family = family;
            Size = size;
        }

        public string Family { get; }
        public double Size { get; }
    }
}

namespace NinjaTrader.Gui.SuperDom
{
    // The scripts import this namespace and call nothing in it.
    internal static class NamespaceMarker { }
}

namespace NinjaTrader.Core.FloatingPoint
{
    // The scripts import this namespace and call nothing in it.
    internal static class NamespaceMarker { }
}
