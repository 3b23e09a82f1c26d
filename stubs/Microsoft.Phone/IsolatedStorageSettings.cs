// Stand-in for the phone's isolated application settings: kept per app in a file under the folder
// that PHONE_ISOSTORE names (default ~/.isostore), loaded at first use and saved when the app
// closes, each value with its type.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// Only the indexer, TryGetValue and Save exist in this stub; the phone's
    /// IsolatedStorageSettings is a full dictionary with Add, Remove, Contains, Clear, Keys and
    /// Count.
    /// </summary>
    public sealed class IsolatedStorageSettings
    {
        private static IsolatedStorageSettings applicationSettings;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly string file;

        private IsolatedStorageSettings()
        {
            var folder = Environment.GetEnvironmentVariable("PHONE_ISOSTORE");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".isostore");
            var app = Application.Current == null ? "default" : Application.Current.GetType().Assembly.GetName().Name;
            file = Path.Combine(folder, app, "ApplicationSettings.xml");
            if (!File.Exists(file)) return;
            foreach (var entry in XDocument.Load(file).Root.Elements())
            {
                var type = TypeOf((string)entry.Attribute("type"));
                values[(string)entry.Attribute("key")] = TypeDescriptor.GetConverter(type).ConvertFromInvariantString((string)entry.Attribute("value"));
            }
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return applicationSettings ?? (applicationSettings = new IsolatedStorageSettings()); }
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            if (values.TryGetValue(key, out var stored) && stored is T)
            {
                value = (T)stored;
                return true;
            }
            value = default(T);
            return false;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            new XElement("settings", values.Select(v => new XElement("setting",
                new XAttribute("key", v.Key),
                new XAttribute("type", v.Value.GetType().FullName),
                new XAttribute("value", TypeDescriptor.GetConverter(v.Value).ConvertToInvariantString(v.Value))))).Save(file);
        }

        internal static void SaveLoaded()
        {
            applicationSettings?.Save();
        }

        /// <summary>A stored type name, looked up in the loaded assemblies (the app's enums among them).</summary>
        private static Type TypeOf(string name)
        {
            return Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
        }
    }
}
