// Stand-in for the phone's Silverlight runtime: the elements that the apps' XAML and code use.
// Each element knows the line it shows on the screen (Line) and its children, which is what the
// host prints and searches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace System.Windows
{
    /// <summary>
    /// UIElement raises PropertyChanged here so that bindings can watch element properties;
    /// Silverlight elements report such changes through dependency properties instead.
    /// </summary>
    public class UIElement : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event KeyEventHandler KeyDown;
        public event EventHandler<GestureEventArgs> Tap;

        protected void Changed(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        internal void RaiseKeyDown(KeyEventArgs e) { KeyDown?.Invoke(this, e); }
        internal void RaiseTap() { Tap?.Invoke(this, new GestureEventArgs { OriginalSource = this }); }
    }

    public class FrameworkElement : UIElement
    {
        private object dataContext;
        private bool hasDataContext;
        internal readonly List<Binding> Bindings = new List<Binding>();

        public string Name { get; set; }
        public object Tag { get; set; }
        /// <summary>
        /// Width and Height start at 0 in this stub, while in Silverlight an unset Width or Height
        /// is NaN, which means the element sizes itself.
        /// </summary>
        public double Width { get; set; }
        public double Height { get; set; }
        public Thickness Margin { get; set; }
        public FrameworkElement Parent { get; internal set; }

        /// <summary>
        /// Inherited from the parent unless set here; bindings below follow every change.
        /// </summary>
        public object DataContext
        {
            get { return hasDataContext ? dataContext : Parent?.DataContext; }
            set
            {
                dataContext = value;
                hasDataContext = true;
                Refresh();
            }
        }

        internal void Adopt(FrameworkElement child)
        {
            if (child == null) return;
            child.Parent = this;
            child.Refresh();
        }

        internal void Refresh()
        {
            foreach (var binding in Bindings.Where(b => b.FollowsDataContext)) binding.Apply();
            foreach (var child in Visuals) child.Refresh();
        }

        internal virtual IEnumerable<FrameworkElement> Visuals { get { return Enumerable.Empty<FrameworkElement>(); } }

        /// <summary>What this element shows on its own line of the screen, or null.</summary>
        internal virtual string Line { get { return null; } }

        internal virtual void Render(List<string> lines, string indent)
        {
            if (!string.IsNullOrEmpty(Line)) lines.Add(indent + Line);
            foreach (var child in Visuals) child.Render(lines, indent);
        }

        /// <summary>The whole element on one line, as a list row or a horizontal panel shows it.</summary>
        internal string Flat()
        {
            var lines = new List<string>();
            Render(lines, "");
            return Join(lines);
        }

        internal static string Join(IEnumerable<string> lines)
        {
            return string.Join(" | ", lines.Select(l => l.Trim()));
        }

        internal IEnumerable<FrameworkElement> Descendants()
        {
            yield return this;
            foreach (var child in Visuals)
                foreach (var e in child.Descendants()) yield return e;
        }
    }

    public class DataTemplate
    {
        internal System.Xml.Linq.XElement Content;
        internal object Root;

        internal FrameworkElement Create() { return (FrameworkElement)Xaml.Build(Content, Root); }
    }
}

namespace System.Windows.Input
{
    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; internal set; }
        public bool Handled { get; set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class GestureEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        internal override string Line { get { return "Rectangle " + Name; } }
    }
}

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class Control : FrameworkElement
    {
    }

    public class UserControl : ContentControl
    {
    }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set { content = value; Adopt(value as FrameworkElement); }
        }

        internal override IEnumerable<FrameworkElement> Visuals
        {
            get { return Content is FrameworkElement e ? new[] { e } : Enumerable.Empty<FrameworkElement>(); }
        }
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        internal virtual void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }

        internal override string Line { get { return "[" + (Content is string ? Content : Name) + "]"; } }
    }

    public class Button : ButtonBase
    {
    }

    public class CheckBox : Primitives.ToggleButton
    {
    }

    public class RadioButton : Primitives.ToggleButton
    {
        public string GroupName { get; set; }

        /// <summary>
        /// Checking one button of a group unchecks the others under the same root.
        /// </summary>
        internal override void OnCheckedChanged()
        {
            if (IsChecked != true) return;
            var root = (FrameworkElement)this;
            while (root.Parent != null) root = root.Parent;
            // Here buttons with no GroupName all form one group under the root, while Silverlight
            // groups such buttons only with those that share their parent.
            foreach (var other in root.Descendants().OfType<RadioButton>())
                if (other != this && other.GroupName == GroupName) other.IsChecked = false;
        }

        internal override string Line { get { return (IsChecked == true ? "(o) " : "( ) ") + Content; } }
    }

    public class TextBlock : FrameworkElement
    {
        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; Changed("Text"); }
        }

        internal override string Line { get { return Text; } }
    }

    public class TextBox : Control
    {
        private string text = "";

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; Changed("Text"); }
        }

        internal override string Line { get { return "TextBox " + Name + ": \"" + Text + "\""; } }
    }

    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }

        public UIElementCollection Children { get; private set; }

        internal override IEnumerable<FrameworkElement> Visuals { get { return Children.OfType<FrameworkElement>(); } }
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner) { this.owner = owner; }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            // An element that already has a parent is just moved here, while Silverlight throws
            // when an element is added as the child of a second parent.
            owner.Adopt(item as FrameworkElement);
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }

        internal override void Render(List<string> lines, string indent)
        {
            if (Orientation == Orientation.Vertical)
            {
                base.Render(lines, indent);
                return;
            }
            var parts = new List<string>();
            foreach (var child in Visuals) child.Render(parts, "");
            if (parts.Count > 0) lines.Add(indent + Join(parts));
        }
    }

    public class Slider : Primitives.RangeBase
    {
        public Slider() { Maximum = 10; }
    }

    public class ProgressBar : Primitives.RangeBase
    {
        public ProgressBar() { Maximum = 100; }

        internal override string Line { get { return "ProgressBar " + Name + ": " + Value + " of " + Maximum; } }
    }

    /// <summary>
    /// Shows its items through ItemTemplate (or as text), one row each, kept in step with the
    /// source collection.
    /// </summary>
    public class ItemsControl : Control
    {
        private IEnumerable itemsSource;
        private DataTemplate itemTemplate;
        internal List<FrameworkElement> Rows = new List<FrameworkElement>();
        internal List<object> Items = new List<object>();

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                if (itemsSource is INotifyCollectionChanged old) old.CollectionChanged -= OnCollectionChanged;
                itemsSource = value;
                if (itemsSource is INotifyCollectionChanged now) now.CollectionChanged += OnCollectionChanged;
                OnItemsChanged();
            }
        }

        public DataTemplate ItemTemplate
        {
            get { return itemTemplate; }
            set { itemTemplate = value; OnItemsChanged(); }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { OnItemsChanged(); }

        internal virtual void OnItemsChanged()
        {
            Items = itemsSource == null ? new List<object>() : itemsSource.Cast<object>().ToList();
            Rows = Items.Select(item =>
            {
                var row = ItemTemplate != null ? ItemTemplate.Create() : new TextBlock { Text = Convert.ToString(item) };
                row.Parent = this;
                row.DataContext = item;
                return row;
            }).ToList();
        }

        internal override IEnumerable<FrameworkElement> Visuals { get { return Rows; } }

        internal override void Render(List<string> lines, string indent)
        {
            lines.Add(indent + GetType().Name + " " + Name + ":");
            foreach (var row in Rows) lines.Add(indent + "  " + row.Flat());
        }
    }

    public class ListBox : ItemsControl
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ToggleButton : ButtonBase
    {
        private bool? isChecked = false;

        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                Changed("IsChecked");
                OnCheckedChanged();
            }
        }

        internal virtual void OnCheckedChanged() { }

        internal override void OnClick()
        {
            IsChecked = this is RadioButton ? true : IsChecked != true;
            base.OnClick();
        }

        internal override string Line { get { return (IsChecked == true ? "[x] " : "[ ] ") + Content; } }
    }

    public class RangeBase : Control
    {
        private double value;

        public double Minimum { get; set; }
        public double Maximum { get; set; }

        /// <summary>
        /// ValueChanged is raised only when the value changes, so a handler that sets it again
        /// ends once the value settles.
        /// </summary>
        public double Value
        {
            get { return value; }
            set
            {
                var old = this.value;
                // Value is not kept between Minimum and Maximum in this stub, and changing those
                // bounds leaves it as it is; Silverlight's RangeBase coerces Value into that
                // range.
                if (old == value) return;
                this.value = value;
                Changed("Value");
                ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<double>(old, value));
            }
        }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        internal override string Line { get { return GetType().Name + " " + Name + ": " + Value; } }
    }

    /// <summary>
    /// An overlay over the page; the screen shows the open ones after the page.
    /// </summary>
    public class Popup
    {
        internal static readonly List<Popup> Open = new List<Popup>();
        private bool isOpen;

        public UIElement Child { get; set; }

        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                isOpen = value;
                if (value) Open.Add(this); else Open.Remove(this);
            }
        }
    }
}
