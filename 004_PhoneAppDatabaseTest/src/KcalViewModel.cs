/*
 * Builds the calorie model with fixed defaults and fills its meal list from the meal-entry
 * service, whose callback replaces the list contents and recomputes the consumed total.
 */
namespace PhoneAppDatabaseTest
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data.Linq;
    using System.Linq;
    using PhoneAppDatabaseTest.Abstract;
    using PhoneAppDatabaseTest.Concrete;
    using PhoneAppDatabaseTest.ViewModels;

    public class KcalViewModel : BaseINotifyPropertyChanged
    {
        #region Property - KcalManager

        private PhoneAppDatabaseTest.Abstract.IKcalModel _kcalManager;
        public PhoneAppDatabaseTest.Abstract.IKcalModel KcalManager
        {
            get
            {
                return _kcalManager;
            }
            set
            {
                _kcalManager = value;
                // Raised on every set, even with the same value; in the constructor no handler is
                // attached yet, so the base class's null check makes it do nothing.
                this.NotifyPropertyChanged("KcalManager");
            }
        }

        #endregion Property - KcalManager

        public IMealEntryService MealEntryService { get; set; }

        /// <summary>
        /// Initialize everything...this would be like a race-car steering wheel
        /// </summary>
        public KcalViewModel()
        {
            KcalManager = new KcalModel()
            {
                WakeupTime = new TimeSpan(06, 30, 00),
                LastMeal = new TimeSpan(19, 30, 00),
                Target = 2000,
                TodaysMealEntryList = new ObservableCollection<MealEntry>()
         
            };

            //Pull the meal entries from the service
            this.MealEntryService = new PhoneAppDatabaseTest.Services.MealEntryService();
            // MealEntryService runs the callback before returning, so the list is filled and the
            // totals are updated by the time the constructor ends.
            this.MealEntryService.GetMealEntryList(_PopulateMealList);
        }

        private void _PopulateMealList(IQueryable<MealEntry> mealList)
        {
            // Clearing first means a repeated callback replaces the entries rather than
            // duplicating them.
            _kcalManager.TodaysMealEntryList.Clear();
            foreach (var mealEntry in mealList)
            {
                _kcalManager.TodaysMealEntryList.Add(mealEntry);
            }

            _kcalManager.UpdateConsumed();
        }
    }
}
