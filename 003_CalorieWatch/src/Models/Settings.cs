/*
 * Holds app-wide typed settings, each built from a string key and an initial value and read
 * through Value elsewhere.
 */
using System;

namespace CalorieWatch.Models
{
    public static class Settings
    {
        public static readonly Setting<bool> GainWeight = new Setting<bool>("GainWeight", false);
        /// <summary>
        /// new DateTime(0) is DateTime.MinValue, midnight of year one.
        /// </summary>
        public static readonly Setting<DateTime> Today = new Setting<DateTime>("Today", new DateTime(0));
        public static readonly Setting<int> LastWeight = new Setting<int>("LastWeight", 150);
        public static readonly Setting<int> BonusPercent = new Setting<int>("BonusPercent", 50);
    }
}
