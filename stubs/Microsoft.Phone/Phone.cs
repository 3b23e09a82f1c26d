// Stand-in for the phone's Silverlight runtime: pages, the frame that navigates between them,
// the application service with its lifecycle events, and the application bar.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri) { Content = content; Uri = uri; }
        public object Content { get; private set; }
        public Uri Uri { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri, Exception exception) { Uri = uri; Exception = exception; }
        public Uri Uri { get; private set; }
        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
    }

    public sealed class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }

        public bool CanGoBack { get { return frame.CanGoBack; } }
        public bool Navigate(Uri source) { return frame.Navigate(source); }
        public void GoBack() { frame.GoBack(); }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public Microsoft.Phone.Shell.ApplicationBar ApplicationBar { get; set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected virtual void OnNavigatedFrom(NavigationEventArgs e) { }

        internal void NavigatedTo(NavigationEventArgs e) { OnNavigatedTo(e); }
        internal void NavigatedFrom(NavigationEventArgs e) { OnNavigatedFrom(e); }

        internal override void Render(List<string> lines, string indent)
        {
            lines.Add(indent + "== " + GetType().Name);
            base.Render(lines, indent);
            if (ApplicationBar != null)
                foreach (var item in ApplicationBar.MenuItems.OfType<Microsoft.Phone.Shell.ApplicationBarMenuItem>())
                    lines.Add(indent + "menu: " + item.Text);
        }
    }

    /// <summary>
    /// Shows one page at a time. Navigate creates the page whose XAML the app embeds under the
    /// URI's path; the pages left behind stay on the back stack, alive, as on the phone.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool CanGoBack { get { return backStack.Count > 0; } }

        /// <summary>
        /// Navigation is synchronous here: the page is created, shown and sent OnNavigatedTo before
        /// Navigate returns, while on the phone Navigate returns at once and the page arrives
        /// later.
        /// </summary>
        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page;
            try
            {
                var assembly = Application.Current.GetType().Assembly;
                var root = Xaml.Read(assembly, source.OriginalString.TrimStart('/')).Root;
                var type = assembly.GetType((string)root.Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml")));
                page = (PhoneApplicationPage)Activator.CreateInstance(type);
            }
            catch (Exception e)
            {
                var args = new NavigationFailedEventArgs(source, e is TargetInvocationException ? e.InnerException : e);
                NavigationFailed?.Invoke(this, args);
                if (!args.Handled) throw args.Exception;
                return false;
            }

            var current = Content as PhoneApplicationPage;
            Show(page, source);
            if (current != null) backStack.Push(current);
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack) throw new InvalidOperationException("No entries in the back stack.");
            // Going back passes a null Uri here, while on the phone the arguments carry the URI of
            // the page being returned to.
            Show(backStack.Pop(), null);
        }

        private void Show(PhoneApplicationPage page, Uri source)
        {
            var args = new NavigationEventArgs(page, source);
            (Content as PhoneApplicationPage)?.NavigatedFrom(args);
            page.NavigationService = new NavigationService(this);
            Content = page;
            Navigated?.Invoke(this, args);
            page.NavigatedTo(args);
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }

    /// <summary>
    /// The app's lifetime object from App.xaml; the host raises Launching at start and Closing at
    /// the end, after which the application settings are saved.
    /// </summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        /// <summary>
        /// Nothing in this stub raises Activated or Deactivated, only Launching and Closing; on the
        /// phone they are raised when the app is sent to the background and brought back.
        /// </summary>
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void Launch() { Launching?.Invoke(this, new LaunchingEventArgs()); }

        internal void Close()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
            System.IO.IsolatedStorage.IsolatedStorageSettings.SaveLoaded();
        }
    }

    public class ApplicationBar
    {
        public bool IsVisible { get; set; }
        public bool IsMenuEnabled { get; set; }
        public IList MenuItems { get; } = new List<object>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public event EventHandler Click;

        internal void RaiseClick() { Click?.Invoke(this, EventArgs.Empty); }
    }
}
