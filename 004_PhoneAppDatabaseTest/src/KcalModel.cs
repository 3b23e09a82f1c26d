/*
 * Tracks one day's calorie budget. Earned calories grow linearly from the wake-up time to the
 * last-meal time, up to Target, and consumed calories are the sum of today's meal entries. Earned
 * is stored in a field and is not computed on read, so callers set WakeupTime, LastMeal and Target
 * and then call UpdateEarned. Assigning TodaysMealEntryList recomputes Consumed, but this class
 * does not listen for changes inside the collection, so call UpdateConsumed after adding or
 * removing entries. MealEntry is the LINQ to SQL table row whose TimeStamp and Kcal feed that sum.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using PhoneAppDatabaseTest.Models;

namespace PhoneAppDatabaseTest
{
    #region Logic
    /// <summary>
    /// ViewModel for Calorie-Driven Calendar
    /// </summary>
    public class KcalModel : BaseINotifyPropertyChanged, Abstract.IKcalModel
    {
        private int _earned = 0;
        private int _consumed = 0;
        private System.TimeSpan _wakeupTime;
        private System.TimeSpan _lastMeal;
        private int _target;

        /// <summary>
        /// The setters for the window and target raise no change notification, and Earned keeps its
        /// old value until UpdateEarned runs again.
        /// </summary>
        public TimeSpan WakeupTime
        {
            get { return _wakeupTime; }
            set { _wakeupTime = value; }
        }

        public TimeSpan LastMeal
        {
            get { return _lastMeal; }
            set { _lastMeal = value; }
        }

        public int Target
        {
            get { return _target; }
            set { _target = value; }
        }

        /// <summary>
        /// Remaining is measured against the whole day's Target, while Available is measured
        /// against what has been earned so far. Both go negative once consumption passes them.
        /// </summary>
        public int Remaining { get { return Target - Consumed; } }

        public int Available
        {
            get
            {
                return Earned - Consumed;
            }
        }

        public int Earned { get { return _earned; } }
        public int Consumed { get { return _consumed; } }

        public int ProgressPercent
        {
            get
            {
                // Integer division truncates, so 1500 consumed of a 2000 Target gives 75. A Target
                // of zero throws DivideByZeroException.
                return Consumed * 100 / Target;
            }
        }

        private ObservableCollection<MealEntry> _todaysMealEntryList;

        private const string ConnectionString = "isostore:/AppDB.sdf";
        private const int SecondsPerDay = 24 * 60 * 60;  // 24h * 60m * 60s

        public KcalModel()
        {
            TodaysMealEntryList = new ObservableCollection<MealEntry>();
        }

        public ObservableCollection<MealEntry>
        TodaysMealEntryList
        {
            get
            {
                return _todaysMealEntryList;
            }
            set
            {
                _todaysMealEntryList = value;
                NotifyPropertyChanged("TodaysMealEntryList");
                // The constructor's assignment runs this on an empty list, so Consumed starts at
                // zero.
                this.UpdateConsumed();
            }
        }

        private double GetEarned()
        {
            System.DateTime now = System.DateTime.Now;
            System.DateTime sod = System.DateTime.Today;
            // Once the last meal time has passed, the elapsed span is clamped to the whole window,
            // so the fraction becomes 1 and Earned equals Target; before the wake-up time it is
            // clamped to zero, so nothing is earned yet.
            System.TimeSpan elapsed = now > sod.Add(LastMeal) ? LastMeal - WakeupTime : now < sod.Add(WakeupTime) ? TimeSpan.Zero : now - sod.Add(WakeupTime);
            // With a 6:30 wake-up and an 18:30 last meal, the window is 43200 seconds. At 12:30,
            // elapsed is 21600 seconds, the fraction is 0.5, and a Target of 2000 earns 1000.
            double fraction = elapsed.TotalSeconds / (LastMeal.TotalSeconds - WakeupTime.TotalSeconds);
            return Target * fraction;
        }

        public void UpdateEarned()
        {
            // The cast truncates toward zero, so a fractional 999.9 becomes 999.
            _earned = (int)GetEarned();
            NotifyPropertyChanged("Earned");
            NotifyPropertyChanged("Available");
        }

        public void UpdateConsumed()
        {
            // Only entries stamped after today's midnight count, so older entries left in the list
            // add nothing. The strict comparison also excludes an entry stamped exactly at
            // midnight.
            var consumed_meal_entries = TodaysMealEntryList.Where(m => m.TimeStamp > System.DateTime.Today);
            _consumed = consumed_meal_entries.Sum(x => x.Kcal);

            // We notify here as well to trigger data-binding to show changes when consumed is updated
            // independently of earned.
            NotifyPropertyChanged("Consumed");
            NotifyPropertyChanged("Remaining");
            NotifyPropertyChanged("Available");
        }
    }

    #endregion

    [Table]
    public class MealEntry
    {
        /// <summary>
        /// The database assigns the ID on insert.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }

        [Column(CanBeNull = false)]
        public System.DateTime TimeStamp { get; set; }

        public string TimeStampShort
        {
            get
            {
                // Formats the time as a 12-hour clock with an AM/PM designator from the current
                // culture, such as 6:05 PM.
                return TimeStamp.ToString("h:mm tt");
            }
        }

        [Column(CanBeNull = false)]
        public string FoodName { get; set; }

        [Column(CanBeNull = false)]
        public int Kcal { get; set; }

        public MealEntry()
        {

        }
    }
}
