/*
 * Checks the CalorieWatch app in two ways: end to end, by running it under the phone host with a
 * script of commands separated by semicolons and matching text in the printed screens, and
 * directly, by driving WorkoutViewModel, Exercise, Workout and Setting in process. In the scripted
 * tests, screens[0] is the start screen and screens[n] is the screen after the n-th command, so
 * answering a message box with ok or cancel counts as a command of its own. The direct tests that
 * touch storage first point PHONE_ISOSTORE at the folder that Phone.NewFolder gives.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using CalorieWatch.Models;
using CalorieWatch.ViewModels;
using Xunit;

namespace Tests
{
    public class CalorieWatchTests
    {
        /// <summary>
        /// Today's date in the format of the workout list's date column: abbreviated month, a
        /// period, then a two-digit day. History rows use a longer format (see the history assert
        /// below).
        /// </summary>
        private static string Today { get { return DateTime.Today.ToString("MMM. dd"); } }

        [Fact]
        public void StartShowsTheEmptyLogAndTheSortedExercises()
        {
            var start = Phone.Run("CalorieWatch", "")[0];
            Assert.Contains("CALORIEWATCH\nToday: | 0 | Bonus: | 0\nDatePicker DatePicker: " + DateTime.Today.ToString("d") + "\n", start);
            // The picker's line shows the selected item followed by every item in brackets,
            // separated by "; ". The 39 names must already be in ordinal order, with Aerobics
            // shown as the selection.
            var exercises = start.Split('\n').Single(l => l.StartsWith("ListPicker ExercisePicker: Aerobics ["));
            var names = exercises.Substring(exercises.IndexOf('[') + 1).TrimEnd(']').Split(new[] { "; " }, StringSplitOptions.None);
            Assert.Equal(39, names.Length);
            Assert.Equal(names.OrderBy(n => n, StringComparer.Ordinal), names);
        }

        [Fact]
        public void AddingWorkoutsCountsTodayAndFilesOldOnesInHistory()
        {
            // Commands 3 and 4 add the same 30-minute jog twice. Command 5 moves the date picker
            // ten days back, so the third add goes to history and leaves today's totals unchanged
            // on screen 6.
            var screens = Phone.Run("CalorieWatch", "pick ExercisePicker Jogging; type TimespanPicker 30; tap AddButton; tap AddButton; "
                + "set DatePicker " + DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd") + "; tap AddButton");
            // The bonus is half the daily total, rounded down: 337 / 2 = 168, and after the second
            // jog 674 / 2 = 337.
            Assert.Contains("Today: | 337 | Bonus: | 168\n", screens[3]);
            Assert.Contains("ListBox WorkoutListBox:\n  " + Today + " | Jogging | 337 | [X]\nListBox", screens[3]);
            Assert.Contains("Today: | 674 | Bonus: | 337\n", screens[4]);
            Assert.Contains("Today: | 674 | Bonus: | 337\n", screens[6]);
            Assert.Contains("ListBox HistoricalWorkoutListBox:\n  " + DateTime.Today.AddDays(-10).ToString("ddd. MM/dd/yyyy") + " | Jogging | 337\n", screens[6]);
        }

        [Fact]
        public void MinutesAreCheckedBeforeSaving()
        {
            // The first tap comes before any minutes are typed and gives the error box. With 120
            // minutes a confirmation appears: cancel leaves the list empty, and ok saves the
            // workout.
            var screens = Phone.Run("CalorieWatch", "tap AddButton; ok; type TimespanPicker 120; tap AddButton; cancel; tap AddButton; ok");
            Assert.Contains("message box: Error: Minimum activity is at least 1 minute. [ok]", screens[1]);
            Assert.EndsWith("ListBox WorkoutListBox:\nListBox HistoricalWorkoutListBox:\n", screens[2]);
            Assert.Contains("message box: Verify: The workout is 120 minutes long? [ok] [cancel]", screens[4]);
            Assert.EndsWith("ListBox WorkoutListBox:\nListBox HistoricalWorkoutListBox:\n", screens[5]);
            // 810 kcal for 120 minutes of Aerobics is 6.75 a minute. The 10 minutes in
            // DeletingAsksFirst give 67.5, shown as 67 with a bonus of 33.
            Assert.Contains("ListBox WorkoutListBox:\n  " + Today + " | Aerobics | 810 | [X]\n", screens[7]);
        }

        [Fact]
        public void DeletingAsksFirst()
        {
            // tap X finds the row's delete button by its content X. The first confirmation is
            // cancelled and the row stays; the second is accepted and today's totals fall back to
            // zero.
            var screens = Phone.Run("CalorieWatch", "type TimespanPicker 10; tap AddButton; tap X; cancel; tap X; ok");
            Assert.Contains("Today: | 67 | Bonus: | 33\n", screens[2]);
            Assert.Contains("message box: Confirmation: Are you sure you want to Delete this entry? [ok] [cancel]", screens[3]);
            Assert.Contains("  " + Today + " | Aerobics | 67 | [X]\n", screens[4]);
            Assert.Contains("Today: | 0 | Bonus: | 0\n", screens[6]);
            Assert.Contains("ListBox WorkoutListBox:\nListBox HistoricalWorkoutListBox:\n", screens[6]);
        }

        [Fact]
        public void MinutesTakeDigitsAndBackOnly()
        {
            // The host presses one key per character. The expected "30" means the app's KeyDown
            // handles, and so drops, the letter a. The C# string "30\\b" ends in a backslash and
            // b, which the host sends as Back, removing the 0.
            Assert.Contains("TextBox TimespanPicker: \"30\"", Phone.Run("CalorieWatch", "type TimespanPicker 3a0")[1]);
            Assert.Contains("TextBox TimespanPicker: \"3\"", Phone.Run("CalorieWatch", "type TimespanPicker 30\\b")[1]);
        }

        [Fact]
        public void WorkoutsKeepTheLastSevenDaysApartAndCountOnlyToday()
        {
            Environment.SetEnvironmentVariable("PHONE_ISOSTORE", Phone.NewFolder());
            var model = new WorkoutViewModel();
            // The total is read before anything is saved, and the asserts compare against it, so
            // workouts already in storage don't change the outcome.
            var before = model.DailyTotal;
            var today = new Workout { Date = DateTime.Today.AddHours(1), Kcal = 333 };
            var yesterday = new Workout { Date = DateTime.Today.AddDays(-1), Kcal = 100 };
            // Midnight seven days back still counts as recent, while one tick earlier appears only
            // in the full list. Today plus an hour counts toward the daily total; yesterday does
            // not.
            var sevenDaysAgo = new Workout { Date = DateTime.Today.AddDays(-7), Kcal = 10 };
            var older = new Workout { Date = DateTime.Today.AddDays(-7).AddTicks(-1), Kcal = 10 };
            foreach (var workout in new[] { today, yesterday, sevenDaysAgo, older }) model.SaveWorkoutEntry(workout);

            Assert.Contains(sevenDaysAgo, model.RecentWorkoutList);
            Assert.Contains(older, model.WorkoutList);
            Assert.DoesNotContain(older, model.RecentWorkoutList);
            Assert.Equal(before + 333, model.DailyTotal);
            Assert.Equal((before + 333) / 2, model.BonusKcal);

            model.DeleteWorkoutEntry(today);
            Assert.Equal(before, model.DailyTotal);
            // Removes the other three saved workouts as well, so none of them stay in the store.
            foreach (var workout in new[] { yesterday, sevenDaysAgo, older }) model.DeleteWorkoutEntry(workout);
        }

        [Fact]
        public void WorkoutNameFallsBackAndKcalsTruncate()
        {
            var jogging = new Exercise { Name = "Jogging", KcalPerLbsPerMin = 0.075 };
            // 0.075 × 150 lb × 30 min = 337.5, truncated to 337.
            Assert.Equal(337, jogging.CalculateKcals(150, 30));
            // A workout's own name wins. Without one, the exercise's name is used, and "?" when
            // that is null too or when there is no exercise.
            Assert.Equal("Own", new Workout { Name = "Own", Exercise = jogging }.Name);
            Assert.Equal("Jogging", new Workout { Exercise = jogging }.Name);
            Assert.Equal("?", new Workout { Exercise = new Exercise() }.Name);
            Assert.Equal("?", new Workout().Name);
        }

        [Fact]
        public void SettingWritesItsDefaultBackAndReadsAStoredValue()
        {
            Environment.SetEnvironmentVariable("PHONE_ISOSTORE", Phone.NewFolder());
            // A missing key gives the default and also writes it into ApplicationSettings. A key
            // that is already stored gives its stored value, and the default 1 is ignored.
            Assert.Equal(5, new Setting<int>("SettingDefault", 5).Value);
            Assert.Equal(5, IsolatedStorageSettings.ApplicationSettings["SettingDefault"]);
            IsolatedStorageSettings.ApplicationSettings["SettingStored"] = 7;
            Assert.Equal(7, new Setting<int>("SettingStored", 1).Value);
        }
    }
}
