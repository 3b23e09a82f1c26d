/*
 * Extends KcalViewModel, whose constructor builds the calorie model and loads the meals, with a
 * SelectedMealEntry property whose setter raises no change notification.
 */
namespace PhoneAppDatabaseTest.ViewModels
{
    using PhoneAppDatabaseTest.Models;

    public class MealEntryViewModel : KcalViewModel
    {
        #region SelectedMealEntry

        private MealEntry _SelectedMealEntry;
        public MealEntry SelectedMealEntry
        {
            get
            {
                return _SelectedMealEntry;
            }
            set
            {
                _SelectedMealEntry = value;
            }
        }

        #endregion SelectedMealEntry
    }
}
