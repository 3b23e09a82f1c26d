// Stand-in for the phone: starts an app the way the phone does (App, Launching, the manifest's
// first page) or shows one control, prints the screen, and carries out a user's commands read one
// a line from standard input on the UI thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneHost
{
    internal static class Program
    {
        private static Dispatcher ui;
        private static FrameworkElement control;
        private static PhoneApplicationService service;
        private static bool closed;
        private static Exception crash;

        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: PhoneHost.exe <app dll> [<control class>]");
                return 2;
            }
            var dll = Path.GetFullPath(args[0]);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var file = Path.Combine(Path.GetDirectoryName(dll), new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };

            var ready = new ManualResetEvent(false);
            new Thread(() =>
            {
                ui = Dispatcher.CurrentDispatcher;
                ready.Set();
                Dispatcher.Run();
            }) { IsBackground = true }.Start();
            ready.WaitOne();

            // A message box waits for the user's answer on the next input line.
            MessageBox.Answer = () =>
            {
                Print();
                var answer = Console.ReadLine() ?? "";
                Console.WriteLine("--- " + answer);
                return answer.Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
            };

            Console.WriteLine("--- start");
            On(() => Start(dll, args.Length > 1 ? args[1] : null));
            string line;
            while (crash == null && !closed && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                Console.WriteLine("--- " + line);
                if (line.StartsWith("wait "))
                {
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(line.Substring(5), CultureInfo.InvariantCulture)));
                    On(() => { });
                }
                else On(() => Execute(line));
            }
            if (crash == null && !closed) On(Close);
            return crash == null ? 0 : 1;
        }

        /// <summary>Runs the action on the UI thread, then prints the screen; an exception that the
        /// app leaves unhandled ends it, as on the phone.</summary>
        private static void On(Action action)
        {
            // Mono's Dispatcher.Invoke does not return to another thread, so BeginInvoke and wait.
            var done = new ManualResetEvent(false);
            ui.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                try
                {
                    action();
                    if (!closed) Print();
                }
                catch (HostException e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
                catch (Exception e)
                {
                    while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                    if (Application.Current != null && Application.Current.RaiseUnhandledException(e)) return;
                    crash = e;
                    Console.WriteLine("crash: " + e.GetType().FullName + ": " + e.Message);
                }
                finally
                {
                    done.Set();
                }
            }));
            done.WaitOne();
        }

        private static void Start(string dll, string controlClass)
        {
            var assembly = Assembly.LoadFrom(dll);
            if (controlClass != null)
            {
                control = (FrameworkElement)Activator.CreateInstance(assembly.GetType(controlClass, true));
                return;
            }
            var app = (Application)Activator.CreateInstance(assembly.GetTypes().First(t => t.IsSubclassOf(typeof(Application))));
            service = app.ApplicationLifetimeObjects.OfType<PhoneApplicationService>().FirstOrDefault();
            service?.Launch();
            var manifest = XDocument.Load(assembly.GetManifestResourceStream("Properties/WMAppManifest.xml"));
            var page = manifest.Descendants().First(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage").Value;
            Frame.Navigate(new Uri("/" + page, UriKind.Relative));
        }

        private static PhoneApplicationFrame Frame
        {
            get { return (PhoneApplicationFrame)Application.Current.GetType().GetProperty("RootFrame").GetValue(Application.Current); }
        }

        /// <summary>What the screen shows: the control, or the app's root visual.</summary>
        private static FrameworkElement Root
        {
            get { return control ?? Application.Current?.RootVisual as FrameworkElement; }
        }

        private static void Close()
        {
            service?.Close();
            closed = true;
            Console.WriteLine("(closed)");
        }

        private static void Print()
        {
            var lines = new List<string>();
            if (Root == null) lines.Add("(nothing shown)");
            else Root.Render(lines, "");
            foreach (var popup in Popup.Open)
                (popup.Child as FrameworkElement)?.Render(lines, "");
            if (MessageBox.Shown != null) lines.Add(MessageBox.Shown);
            foreach (var line in lines) Console.WriteLine(line);
        }

        private static void Execute(string line)
        {
            var space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            var targetEnd = rest.IndexOf(' ');
            var target = targetEnd < 0 ? rest : rest.Substring(0, targetEnd);
            var text = targetEnd < 0 ? "" : rest.Substring(targetEnd + 1);
            switch (verb)
            {
                case "tap":
                    var tapped = Find(rest, typeof(object));
                    if (tapped is ButtonBase button) button.OnClick();
                    else if (tapped is ApplicationBarMenuItem item) item.RaiseClick();
                    else ((UIElement)tapped).RaiseTap();
                    break;
                case "type":
                    Type((TextBox)Find(target, typeof(TextBox)), text);
                    break;
                case "check":
                case "uncheck":
                    ((ToggleButton)Find(rest, typeof(ToggleButton))).IsChecked = verb == "check";
                    break;
                case "pick":
                    var picker = (ItemsControl)Find(target, typeof(ItemsControl));
                    var index = picker.Rows.FindIndex(row => row.Flat() == text);
                    if (index < 0) throw new HostException(target + " has no item " + text);
                    picker.GetType().GetProperty("SelectedItem").SetValue(picker, picker.Items[index]);
                    break;
                case "set":
                    var element = Find(target, typeof(Control));
                    var value = element.GetType().GetProperty("Value");
                    value.SetValue(element, value.PropertyType == typeof(double) ? (object)double.Parse(text, CultureInfo.InvariantCulture)
                        : text.Contains(":") ? DateTime.Today + TimeSpan.Parse(text, CultureInfo.InvariantCulture)
                        : DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture));
                    break;
                case "back":
                    if (Frame.CanGoBack) Frame.GoBack();
                    else Close();
                    break;
                case "quit":
                    Close();
                    break;
                default:
                    throw new HostException("unknown command: " + line);
            }
        }

        /// <summary>Presses a key for each character (digits on the number keypad, \b is Back); a
        /// key that KeyDown does not mark handled edits the text.</summary>
        private static void Type(TextBox box, string text)
        {
            for (var i = 0; i < text.Length; i++)
            {
                var back = text[i] == '\\' && i + 1 < text.Length && text[i + 1] == 'b';
                if (back) i++;
                var c = char.ToUpperInvariant(text[i]);
                var key = back ? Key.Back
                    : c >= '0' && c <= '9' ? Key.NumPad0 + (c - '0')
                    : c >= 'A' && c <= 'Z' ? Key.A + (c - 'A')
                    : c == ' ' ? Key.Space : Key.None;
                var args = new KeyEventArgs { Key = key, OriginalSource = box };
                box.RaiseKeyDown(args);
                if (args.Handled) continue;
                // Typed text is always appended at the end, and Back always removes the last
                // character, whatever the caret or selection. A TextBox on the phone instead edits
                // at the caret and replaces a selection.
                box.Text = !back ? box.Text + text[i] : box.Text.Length > 0 ? box.Text.Substring(0, box.Text.Length - 1) : "";
            }
        }

        /// <summary>The n-th thing of the kind on the screen whose x:Name, content, text or menu text
        /// is the target; "target n" picks the n-th when the whole text names nothing.</summary>
        private static object Find(string target, Type kind)
        {
            var number = 1;
            Func<string, List<object>> named = name => Shown().Where(o => kind.IsInstanceOfType(o) && Names(o, name)).ToList();
            var found = named(target);
            var last = target.LastIndexOf(' ');
            if (found.Count == 0 && last > 0 && int.TryParse(target.Substring(last + 1), out number))
            {
                target = target.Substring(0, last);
                found = named(target);
            }
            if (number < 1 || found.Count < number) throw new HostException("nothing on the screen is called " + target);
            return found[number - 1];
        }

        private static IEnumerable<object> Shown()
        {
            var elements = Root == null ? new List<FrameworkElement>() : Root.Descendants().ToList();
            foreach (var element in elements) yield return element;
            foreach (var page in elements.OfType<PhoneApplicationPage>().Where(p => p.ApplicationBar != null))
                foreach (var item in page.ApplicationBar.MenuItems) yield return item;
        }

        private static bool Names(object o, string target)
        {
            return (o as FrameworkElement)?.Name == target
                || (o as ContentControl)?.Content as string == target
                || (o as TextBlock)?.Text == target
                || (o as ApplicationBarMenuItem)?.Text == target;
        }

        private class HostException : Exception
        {
            public HostException(string message) : base(message) { }
        }
    }
}
