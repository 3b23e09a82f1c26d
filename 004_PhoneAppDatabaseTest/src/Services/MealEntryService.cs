/*
 * Passes meal entries from its own FakeMealEntryRepository, created for each service instance, to
 * the caller's callback synchronously, and sends deletions to that same repository.
 */
namespace PhoneAppDatabaseTest.Services
{
    using System;
    using System.Linq;
    using PhoneAppDatabaseTest.Abstract;
    using PhoneAppDatabaseTest.Concrete;

    public class MealEntryService : IMealEntryService
    {
        IMealEntryRepository MealEntryRepository = new FakeMealEntryRepository();

        public void GetMealEntryList(Action<IQueryable<MealEntry>> callback)
        {
            callback(MealEntryRepository.GetMealEntryList());
        }

        public void DeleteMealEntry(MealEntry mealEntry)
        {
            MealEntryRepository.Delete(mealEntry);
        }

    }
}
