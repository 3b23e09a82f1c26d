/*
 * Declares a daily calorie model: the time window and target are settable inputs, the derived
 * totals are read-only, and two methods recompute the earned and consumed values on demand.
 */
using System;
using System.Collections.ObjectModel;

namespace PhoneAppDatabaseTest.Abstract
{
    public interface IKcalModel
    {
        ObservableCollection<MealEntry> TodaysMealEntryList { get; set; }
        TimeSpan WakeupTime { get; set; }
        TimeSpan LastMeal { get; set; }
        int Target { get; set; }
        int Remaining { get; }
        int Consumed { get; }
        int Available { get; }
        int Earned { get; }
        int ProgressPercent { get; }
        void UpdateEarned();
        void UpdateConsumed();
    }
}
