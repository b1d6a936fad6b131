// Stand-in for the WPF brush and colour types (System.Windows, System.Windows.Media) that
// NinjaTrader 8's API hands an indicator. Only the members the scripts under src/ call.

namespace System.Windows
{
    public enum TextAlignment
    {
        Center
    }
}

namespace System.Windows.Media
{
    public readonly record struct Color(byte A, byte R, byte G, byte B)
    {
        public static Color FromRgb(byte r, byte g, byte b) { return new Color(255, r, g, b); }
    }

    public abstract class Brush
    {
        public bool IsFrozen { get; private set; }

        public void Freeze() { IsFrozen = true; }
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }

        public Color Color { get; }

        public override string ToString() { return $"#{Color.A:X2}{Color.R:X2}{Color.G:X2}{Color.B:X2}"; }
    }

    /// <summary>
    /// In WPF the predefined brushes are frozen, so IsFrozen reads true. Here they are built
    /// unfrozen, so IsFrozen reads false until Freeze is called.
    /// </summary>
    public static class Brushes
    {
        public static readonly SolidColorBrush Aquamarine = Rgb(0x7F, 0xFF, 0xD4);
        public static readonly SolidColorBrush Black = Rgb(0x00, 0x00, 0x00);
        public static readonly SolidColorBrush Blue = Rgb(0x00, 0x00, 0xFF);
        public static readonly SolidColorBrush BurlyWood = Rgb(0xDE, 0xB8, 0x87);
        public static readonly SolidColorBrush Crimson = Rgb(0xDC, 0x14, 0x3C);
        public static readonly SolidColorBrush DarkGreen = Rgb(0x00, 0x64, 0x00);
        public static readonly SolidColorBrush Fuchsia = Rgb(0xFF, 0x00, 0xFF);
        public static readonly SolidColorBrush Gray = Rgb(0x80, 0x80, 0x80);
        public static readonly SolidColorBrush LightGray = Rgb(0xD3, 0xD3, 0xD3);
        public static readonly SolidColorBrush Maroon = Rgb(0x80, 0x00, 0x00);
        public static readonly SolidColorBrush MediumPurple = Rgb(0x93, 0x70, 0xDB);
        public static readonly SolidColorBrush MediumSeaGreen = Rgb(0x3C, 0xB3, 0x71);
        public static readonly SolidColorBrush MediumSpringGreen = Rgb(0x00, 0xFA, 0x9A);
        public static readonly SolidColorBrush MediumVioletRed = Rgb(0xC7, 0x15, 0x85);
        public static readonly SolidColorBrush Transparent = new SolidColorBrush(new Color(0, 0xFF, 0xFF, 0xFF));
        public static readonly SolidColorBrush Yellow = Rgb(0xFF, 0xFF, 0x00);

        private static SolidColorBrush Rgb(byte r, byte g, byte b) { return new SolidColorBrush(Color.FromRgb(r, g, b)); }
    }

    public class Pen
    {
        public Pen(Brush brush) { Brush = brush; }

        public Brush Brush { get; }
    }
}

namespace System.Windows.Media.Animation
{
    // The scripts import this namespace and call nothing in it.
    internal static class NamespaceMarker { }
}
