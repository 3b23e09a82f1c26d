/*
 * Keeps meal entries in an in-memory list seeded with three entries for today and serves them
 * through the repository interface; GetMealEntryList, Insert and Delete all work on that same
 * list.
 */
namespace PhoneAppDatabaseTest.Concrete
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PhoneAppDatabaseTest.Abstract;

    public class FakeMealEntryRepository : IMealEntryRepository
    {
        private IList<MealEntry> _fakeMealEntryList;

        public FakeMealEntryRepository()
        {
            //Set fake data...
            List<MealEntry> fakeData = new List<MealEntry>();
            // Times come from DateTime.Today, so the seeded meals fall at 08:00, 08:01 and 08:02
            // on the day the repository is created, totalling 350 + 120 + 50 = 520 kcal.
            fakeData.Add(new MealEntry()
            {
                ID = 1,
                FoodName = "Breakfast Burrito",
                Kcal = 350,
                TimeStamp = DateTime.Today.AddHours(8.0)
            });                                         
                                                    
            fakeData.Add(new MealEntry()            
            {                                           
                ID = 2,
                FoodName = "Orange Juice",
                Kcal = 120,
                TimeStamp = DateTime.Today.AddHours(8.0).AddMinutes(1.0)
            });

            fakeData.Add(new MealEntry()
            {
                ID = 3,
                FoodName = "Coffee w/ Cream and Sugar",
                Kcal = 50,
                TimeStamp = DateTime.Today.AddHours(8.0).AddMinutes(2.0)
            });

            _fakeMealEntryList = fakeData;
        }

        #region IMealEntryRepository Members

        public IQueryable<MealEntry> GetMealEntryList()
        {
            // AsQueryable wraps the live list, not a snapshot, so inserts or deletes made before
            // enumeration show in the results.
            return _fakeMealEntryList.AsQueryable<MealEntry>();
        }

        public void Insert(MealEntry mealEntry)
        {
            // Inserting an entry the list already contains leaves the list unchanged, so no
            // duplicates are added.
            if (!_fakeMealEntryList.Contains(mealEntry))
            {
                _fakeMealEntryList.Add(mealEntry);
            }
        }

        public void Delete(MealEntry mealEntry)
        {
            if (_fakeMealEntryList.Contains(mealEntry))
            {
                _fakeMealEntryList.Remove(mealEntry);
            }
        }

        #endregion
    }
}
