// Stand-in for NinjaTrader 8's Draw methods: each keeps one draw object per tag on its owner
// (a later call with the same tag replaces it), with its kind, text, bar, price and brush.
using System.Windows;
using System.Windows.Media;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.NinjaScript.DrawingTools
{
    public record DrawObject(string Kind, string Tag, string Text, int Bar, double Price, Brush Brush);

    public static class Draw
    {
        public static DrawObject Text(Indicator owner, string tag, string text, int barsAgo, double y, Brush textBrush)
        {
            return Keep(owner, "Text", tag, text, barsAgo, y, textBrush);
        }

        public static DrawObject Text(Indicator owner, string tag, bool isAutoScale, string text, int barsAgo, double y, int yPixelOffset, Brush textBrush,
            SimpleFont font, TextAlignment alignment, Brush outlineBrush, Brush areaBrush, int areaOpacity)
        {
            // The pixel offset, font, alignment, outline and area arguments are ignored here,
            // whereas NinjaTrader draws the text with them.
            return Keep(owner, "Text", tag, text, barsAgo, y, textBrush);
        }

        public static DrawObject HorizontalLine(Indicator owner, string tag, bool isAutoScale, double y, Brush brush, DashStyleHelper dashStyle, int width)
        {
            return Keep(owner, "HorizontalLine", tag, "", 0, y, brush);
        }

        public static DrawObject Line(Indicator owner, string tag, int startBarsAgo, double startY, int endBarsAgo, double endY, Brush brush)
        {
            // Only the start bar and price are kept; endBarsAgo and endY are dropped, unlike
            // NinjaTrader's Line, which anchors both ends.
            return Keep(owner, "Line", tag, "", startBarsAgo, startY, brush);
        }

        public static DrawObject ArrowUp(Indicator owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush)
        {
            return Keep(owner, "ArrowUp", tag, "", barsAgo, y, brush);
        }

        public static DrawObject ArrowDown(Indicator owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush)
        {
            return Keep(owner, "ArrowDown", tag, "", barsAgo, y, brush);
        }

        public static DrawObject TriangleUp(Indicator owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush)
        {
            return Keep(owner, "TriangleUp", tag, "", barsAgo, y, brush);
        }

        public static DrawObject TriangleDown(Indicator owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush)
        {
            return Keep(owner, "TriangleDown", tag, "", barsAgo, y, brush);
        }

        public static DrawObject Diamond(Indicator owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush)
        {
            return Keep(owner, "Diamond", tag, "", barsAgo, y, brush);
        }

        private static DrawObject Keep(Indicator owner, string kind, string tag, string text, int barsAgo, double y, Brush brush)
        {
            DrawObject drawn = new DrawObject(kind, tag, text, owner.CurrentBar - barsAgo, y, brush);
            owner.DrawObjects[tag] = drawn;
            return drawn;
        }
    }
}
