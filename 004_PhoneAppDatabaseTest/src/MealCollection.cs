/*
 * ObservableCollection of meal entries, marked for data contract serialization as a collection;
 * its insert and remove overrides just call the base versions.
 */
namespace PhoneAppDatabaseTest
{
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class MealCollection : ObservableCollection<MealEntry>
    {
        protected override void InsertItem(int index, MealEntry item)
        {
            base.InsertItem(index, item);
        }
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }
    }
}
