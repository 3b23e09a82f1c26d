// Stand-in for the phone's Silverlight runtime: the XAML reader behind Application.LoadComponent
// and the {Binding} and {StaticResource} markup that the apps' XAML uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal class Xaml
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly object root;
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();
        private readonly List<Binding> bindings = new List<Binding>();

        private Xaml(object root) { this.root = root; }

        public static void Load(object component, Uri uri)
        {
            var path = uri.OriginalString.TrimStart('/');
            var split = path.IndexOf(";component/", StringComparison.Ordinal);
            var element = Read(Assembly.Load(path.Substring(0, split)), path.Substring(split + 11)).Root;
            var xaml = new Xaml(component);
            xaml.Fill(component, element);
            foreach (var name in xaml.names)
                component.GetType().GetField(name.Key, Members)?.SetValue(component, name.Value);
            xaml.Bind();
        }

        /// <summary>Makes a DataTemplate's content, with its events hooked to the template's XAML root.</summary>
        public static object Build(XElement element, object root)
        {
            var xaml = new Xaml(root);
            var result = xaml.Create(element);
            xaml.Bind();
            return result;
        }

        public static XDocument Read(Assembly assembly, string name)
        {
            using (var stream = assembly.GetManifestResourceStream(name))
                return XDocument.Load(stream);
        }

        /// <summary>Bindings start once every name of the XAML is known, for ElementName.</summary>
        private void Bind()
        {
            foreach (var binding in bindings)
            {
                binding.Names = names;
                binding.Apply();
            }
        }

        private Type Resolve(XName name)
        {
            if (name.NamespaceName == Presentation)
            {
                foreach (var ns in new[] { "System.Windows.Controls.", "System.Windows.Shapes.", "System.Windows." })
                {
                    var type = typeof(Xaml).Assembly.GetType(ns + name.LocalName);
                    if (type != null) return type;
                }
                return null;
            }
            if (!name.NamespaceName.StartsWith("clr-namespace:")) return null;
            var parts = name.NamespaceName.Substring(14).Split(';');
            var assembly = parts.Length > 1 ? Assembly.Load(parts[1].Substring(parts[1].IndexOf('=') + 1)) : root.GetType().Assembly;
            return assembly.GetType(parts[0] + "." + name.LocalName);
        }

        private object Create(XElement element)
        {
            var type = Resolve(element.Name);
            if (type == null) return null;
            if (type == typeof(DataTemplate)) return new DataTemplate { Content = element.Elements().First(), Root = root };
            var created = Activator.CreateInstance(type);
            Fill(created, element);
            return created;
        }

        private void Fill(object target, XElement element)
        {
            foreach (var attribute in element.Attributes())
            {
                if (attribute.Name == X + "Name")
                {
                    names[attribute.Value] = target;
                    if (target is FrameworkElement fe) fe.Name = attribute.Value;
                }
                else if (attribute.Name.Namespace == XNamespace.None && !attribute.Name.LocalName.Contains("."))
                {
                    // Dotted attributes such as Grid.Row, and prefixed ones other than x:Name, are
                    // dropped here, while Silverlight's reader sets attached properties from them.
                    Set(target, attribute.Name.LocalName, attribute.Value);
                }
            }

            foreach (var child in element.Elements())
            {
                var local = child.Name.LocalName;
                var dot = local.IndexOf('.');
                if (dot < 0)
                {
                    var created = Create(child);
                    if (created == null) continue;
                    if (target is Panel panel) panel.Children.Add((UIElement)created);
                    else target.GetType().GetProperty("Content").SetValue(target, created);
                    continue;
                }

                // A property element: a collection takes each child, anything else the first.
                var property = target.GetType().GetProperty(local.Substring(dot + 1));
                if (property == null) continue;
                var current = property.GetValue(target);
                if (current is IDictionary dictionary)
                {
                    foreach (var item in child.Elements())
                        dictionary[(string)item.Attribute(X + "Key")] = Create(item);
                }
                else if (current is IList list)
                {
                    foreach (var item in child.Elements().Select(Create).Where(c => c != null))
                        list.Add(item);
                }
                else
                {
                    property.SetValue(target, child.Elements().Select(Create).FirstOrDefault(c => c != null));
                }
            }
        }

        /// <summary>
        /// Sets an attribute the type has: an event is hooked to the XAML root's method of that
        /// name; a property takes markup or text. Attributes the type lacks (style, fonts) are
        /// presentation only and skipped.
        /// </summary>
        private void Set(object target, string name, string value)
        {
            var type = target.GetType();
            var @event = type.GetEvent(name);
            if (@event != null)
            {
                var method = root.GetType().GetMethod(value, Members);
                @event.AddEventHandler(target, Delegate.CreateDelegate(@event.EventHandlerType, root, method));
                return;
            }

            var property = type.GetProperty(name);
            // This stub ignores an attribute the type lacks or a read-only property, while
            // Silverlight's parser fails the load with a XamlParseException.
            if (property == null || !property.CanWrite) return;
            if (value.StartsWith("{") && !value.StartsWith("{}"))
            {
                var markup = Extension.Parse(value);
                if (markup.Kind == "Binding")
                {
                    // Only Path, ElementName, StringFormat and Source are read, so bindings here
                    // are one-way and ignore Mode and Converter; Silverlight's Binding can also be
                    // TwoWay and can run a converter.
                    var binding = Binding.From(markup, (FrameworkElement)target, property);
                    ((FrameworkElement)target).Bindings.Add(binding);
                    bindings.Add(binding);
                }
                else if (markup.Kind == "StaticResource" && Application.Current.Resources.TryGetValue(markup.Path, out var resource))
                {
                    // Only the application's resources are searched, and a key that is not found
                    // is skipped; Silverlight also looks in the element tree's resources and fails
                    // the load when no resource has the key.
                    property.SetValue(target, resource);
                }
                return;
            }

            // Text converts only to enums, strings and primitive types in this stub, so a value
            // such as a Thickness or a brush name is dropped; Silverlight's parser converts those
            // into their types too.
            var converted = Convert(value, property.PropertyType);
            if (converted != null) property.SetValue(target, converted);
        }

        /// <summary>Text to a property's type; null where the type takes no text.</summary>
        internal static object Convert(object value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            if (type == typeof(string)) return System.Convert.ToString(value, CultureInfo.CurrentCulture);
            if (type.IsPrimitive) return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            return null;
        }
    }

    /// <summary>A parsed markup extension: {Kind Path, Key=Value, ...}.</summary>
    internal class Extension
    {
        public string Kind;
        public string Path = "";
        public Dictionary<string, string> Named = new Dictionary<string, string>();

        public static Extension Parse(string text)
        {
            text = text.Trim();
            text = text.Substring(1, text.Length - 2).Trim();
            var space = text.IndexOf(' ');
            var markup = new Extension { Kind = space < 0 ? text : text.Substring(0, space) };
            if (space < 0) return markup;

            // Split on the commas outside quotes and nested braces.
            var parts = new List<string>();
            int depth = 0, start = space + 1;
            var quoted = false;
            for (var i = start; i <= text.Length; i++)
            {
                var c = i < text.Length ? text[i] : ',';
                if (c == '\'') quoted = !quoted;
                else if (!quoted && c == '{') depth++;
                else if (!quoted && c == '}') depth--;
                else if (!quoted && depth == 0 && c == ',')
                {
                    parts.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }

            foreach (var part in parts)
            {
                var equals = part.IndexOf('=');
                if (equals < 0 || part.StartsWith("{") || part.StartsWith("'")) markup.Path = part;
                else markup.Named[part.Substring(0, equals).Trim()] = part.Substring(equals + 1).Trim().Trim('\'');
            }
            return markup;
        }
    }

    /// <summary>
    /// A one-way binding from a path on the DataContext (or Source, or a named element) to a
    /// property, updated on PropertyChanged.
    /// </summary>
    internal class Binding
    {
        private string path;
        private string elementName;
        private string stringFormat;
        private object source;
        private bool hasSource;
        private FrameworkElement element;
        private PropertyInfo property;
        private INotifyPropertyChanged watched;
        internal Dictionary<string, object> Names;

        public static Binding From(Extension markup, FrameworkElement element, PropertyInfo property)
        {
            var binding = new Binding { path = markup.Path, element = element, property = property };
            markup.Named.TryGetValue("ElementName", out binding.elementName);
            if (markup.Named.TryGetValue("StringFormat", out binding.stringFormat) && binding.stringFormat.StartsWith("{}"))
                binding.stringFormat = binding.stringFormat.Substring(2);
            if (markup.Named.TryGetValue("Source", out var source))
            {
                binding.hasSource = true;
                binding.source = Application.Current.Resources[Extension.Parse(source).Path];
            }
            return binding;
        }

        public bool FollowsDataContext { get { return !hasSource && elementName == null; } }

        public void Apply()
        {
            if (Names == null) return;
            var value = hasSource ? source : elementName != null ? Names[elementName] : element.DataContext;
            var steps = path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < steps.Length && value != null; i++)
            {
                if (i == steps.Length - 1) Watch(value as INotifyPropertyChanged);
                // A path step that the object lacks throws here, while Silverlight reports a
                // binding error only in the debug output and leaves the target unset.
                value = value.GetType().GetProperty(steps[i]).GetValue(value);
            }
            if (stringFormat != null && value != null) value = string.Format(stringFormat, value);
            property.SetValue(element, Xaml.Convert(value, property.PropertyType));
        }

        private void Watch(INotifyPropertyChanged source)
        {
            if (watched == source) return;
            if (watched != null) watched.PropertyChanged -= OnSourceChanged;
            watched = source;
            if (watched != null) watched.PropertyChanged += OnSourceChanged;
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || path.EndsWith(e.PropertyName)) Apply();
        }
    }
}
