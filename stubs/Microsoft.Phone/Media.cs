// Stand-in for the phone's Silverlight runtime: the media types that the apps' code news up.
using System.Collections.ObjectModel;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    /// <summary>
    /// Only three colors are defined in this stub; the runtime's Colors class also has others, such
    /// as Black and Blue.
    /// </summary>
    public static class Colors
    {
        public static Color Red { get { return Color.FromArgb(255, 255, 0, 0); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }
    }

    public enum BrushMappingMode { Absolute, RelativeToBoundingBox }

    public class Brush
    {
    }

    public class GradientStop
    {
        public double Offset { get; set; }
        public Color Color { get; set; }
    }

    public class GradientStopCollection : Collection<GradientStop>
    {
    }

    public class LinearGradientBrush : Brush
    {
        public Point EndPoint { get; set; }
        public BrushMappingMode MappingMode { get; set; }
        public GradientStopCollection GradientStops { get; set; }
    }
}
