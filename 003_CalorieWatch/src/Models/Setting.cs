/*
 * Typed, named value kept in IsolatedStorageSettings.ApplicationSettings with an in-memory cache.
 * The first read loads the stored value, or stores and returns the default if the key is missing;
 * writes go to storage and the cache together, and ForceRefresh makes the next read reload from
 * storage.
 */
using System.IO.IsolatedStorage;

namespace CalorieWatch.Models
{
    public class Setting<T>
    {
        private string name;
        private T value;
        private T defaultValue;
        private bool hasValue;

        public Setting(string name, T defaultValue)
        {
            this.name = name;
            this.defaultValue = defaultValue;
        }

        public T Value
        {
            get
            {
                if (!hasValue)
                {
                    if (!IsolatedStorageSettings.ApplicationSettings.TryGetValue(name, out value))
                    {
                        value = defaultValue;
                        IsolatedStorageSettings.ApplicationSettings[name] = value;
                    }
                    hasValue = true;
                }
                return value;
            }
            set
            {
                IsolatedStorageSettings.ApplicationSettings[name] = value;
                this.value = value;
                hasValue = true;
            }
        }
        public T DefaultValue
        {
            get { return defaultValue; }
        }

        public void ForceRefresh()
        {
            // Only the flag is cleared; the cached value stays until the next read overwrites it.
            hasValue = false;
        }

    }
}
