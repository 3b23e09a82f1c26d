using System.Data.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace PhoneAppDatabaseTest
{
    /// <summary>
    /// LINQ to SQL context; the connection string picks the database.
    /// </summary>
    public class AppDataContext : DataContext
    {
        // Pass the connection string to the base class.
        public AppDataContext(string connectionString)
            : base(connectionString)
        {
        }

        // Specify a table for the meal entries.
        public Table<MealEntry> MealList
        {
            get
            {
                // GetTable returns the table for MealEntry, so each read of this property gives
                // the same logical table.
                return this.GetTable<MealEntry>();
            }
        }
    }
}
