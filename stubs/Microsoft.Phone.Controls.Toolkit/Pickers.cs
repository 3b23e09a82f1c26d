// Stand-in for the Silverlight for Windows Phone Toolkit's DatePicker, TimePicker and ListPicker.
using System;
using System.Linq;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    /// <summary>Holds a date, today when the page opens.</summary>
    public class DatePicker : Control
    {
        public DatePicker() { Value = DateTime.Today; }

        public DateTime? Value { get; set; }

        internal override string Line { get { return "DatePicker " + Name + ": " + (Value.HasValue ? Value.Value.ToString("d") : ""); } }
    }

    /// <summary>Holds a time of today, now when the page opens.</summary>
    public class TimePicker : Control
    {
        public TimePicker() { Value = DateTime.Now; }

        public DateTime? Value { get; set; }

        internal override string Line { get { return "TimePicker " + Name + ": " + (Value.HasValue ? Value.Value.ToString("t") : ""); } }
    }

    /// <summary>One item of its list selected: the first, once items arrive, until another is picked.</summary>
    public class ListPicker : ItemsControl
    {
        public object SelectedItem { get; set; }

        internal override void OnItemsChanged()
        {
            base.OnItemsChanged();
            if (!Items.Contains(SelectedItem)) SelectedItem = Items.FirstOrDefault();
        }

        internal override void Render(System.Collections.Generic.List<string> lines, string indent)
        {
            var selected = Items.IndexOf(SelectedItem);
            lines.Add(indent + "ListPicker " + Name + ": " + (selected < 0 ? "" : Rows[selected].Flat())
                + " [" + string.Join("; ", Rows.Select(row => row.Flat())) + "]");
        }
    }
}
