/*
 * Defines two ways to reach meal entries: a repository that returns a query and inserts or deletes
 * entries, and a service that passes the list to a callback.
 */
using System;
using System.Linq;

namespace PhoneAppDatabaseTest.Abstract
{
    public interface IMealEntryRepository
    {
        IQueryable<MealEntry> GetMealEntryList();
        void Insert(MealEntry mealEntry);
        void Delete(MealEntry mealEntry);
    }
    public interface IMealEntryService
    {
        void GetMealEntryList(Action<IQueryable<MealEntry>> callback);
        void DeleteMealEntry(MealEntry mealEntry);
    }
}
