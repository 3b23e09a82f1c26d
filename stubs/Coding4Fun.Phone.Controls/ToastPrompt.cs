// Stand-in for Coding4Fun's ToastPrompt: Show() puts the toast over the page; after its display
// time it leaves and raises Completed.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Coding4Fun.Phone.Controls
{
    public class ToastPrompt : FrameworkElement
    {
        /// <summary>
        /// Fixed at two seconds in this stub; the Coding4Fun toast takes its display time from its
        /// MillisecondsUntilHidden property.
        /// </summary>
        private static readonly TimeSpan DisplayTime = TimeSpan.FromSeconds(2);

        public string Title { get; set; }
        public string Message { get; set; }
        public Orientation TextOrientation { get; set; }

        public event EventHandler Completed;

        public void Show()
        {
            var popup = new Popup { Child = this, IsOpen = true };
            var timer = new DispatcherTimer { Interval = DisplayTime };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                popup.IsOpen = false;
                Completed?.Invoke(this, EventArgs.Empty);
            };
            timer.Start();
        }

        internal override string Line { get { return "toast: " + Title + ": " + Message; } }
    }
}
