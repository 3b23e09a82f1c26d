// Stand-in for Coding4Fun's SuperSlider: a bar between Minimum and Maximum, shown with its value.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Coding4Fun.Phone.Controls
{
    public class SuperSlider : FrameworkElement
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double Value { get; set; }
        public Orientation Orientation { get; set; }
        public Brush Fill { get; set; }
        public double ProgressSize { get; set; }
        public double BackgroundSize { get; set; }
        public double BarWidth { get; set; }

        internal override string Line { get { return "bar " + Value; } }
    }
}
