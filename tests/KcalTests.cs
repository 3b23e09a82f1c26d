/*
 * Tests the calorie-tracking app in two ways: through PhoneHost screens driven by commands, and
 * directly on KcalModel, MealEntry and the Enum helper. These come from the app assembly, which is
 * referenced under the extern alias kcal. ExpectedEarned applies the earned-calorie rule to the
 * clock so the screen check can allow for time passing, and Bar reads one progress bar's value
 * from a screen. The settings test passes one store folder to two runs, so the second run sees
 * what the first saved.
 */
extern alias kcal;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using kcal::PhoneAppDatabaseTest;
using Xunit;

namespace Tests
{
    public class KcalTests
    {
        private const string App = "PhoneAppDatabaseTest";

        /// <summary>KcalPage's Earned now: a share of 2000 by the time between 6:30 and 19:30, none before.</summary>
        private static double ExpectedEarned()
        {
            var now = DateTime.Now;
            if (now > DateTime.Today.AddHours(19.5)) return 2000;
            // Thirteen hours run from 6:30 to 19:30. At 13:00, 6.5 h in, this gives 2000 × 23400 /
            // 46800 = 1000; before 6:30, Math.Max keeps it at 0.
            return 2000 * Math.Max(0, (now - DateTime.Today.AddHours(6.5)).TotalSeconds) / (13 * 3600);
        }

        private static int Bar(string screen, string name)
        {
            // Matches a line such as "ProgressBar KcalEarnedBar: 812 of 2000", where the third
            // space-separated word is the value; int.Parse requires a whole number.
            var line = screen.Split('\n').Single(l => l.StartsWith("ProgressBar " + name + ": "));
            Assert.EndsWith(" of 2000", line);
            return int.Parse(line.Split(' ')[2]);
        }

        /// <summary>Earned grows by one in about 23 s, and the page recomputes it every 5 s.</summary>
        [Fact]
        public void StartShowsEarnedConsumedAndAvailable()
        {
            // Computed before the run starts, so the ±1 tolerance below covers the time that
            // passes until the first screen.
            var expected = ExpectedEarned();
            var screens = Phone.Run(App, "wait 30");
            var earned = Bar(screens[0], "KcalEarnedBar");
            Assert.InRange(earned, expected - 1, expected + 1);
            // 520 is the three seeded meals: 350 + 120 + 50.
            Assert.Equal(520, Bar(screens[0], "KcalConsumedBar"));
            // The available figure, earned minus consumed, is printed on the line just above the
            // Eat button.
            Assert.Contains("\n" + (earned - 520) + "\n[Eat]\nmenu: settings\n", screens[0]);
            // Only inside the 6:30 to 19:30 window must 30 s, longer than one calorie's worth of
            // time, raise the bar by the second screen.
            if (DateTime.Now > DateTime.Today.AddHours(6.5) && DateTime.Now < DateTime.Today.AddHours(19.5))
                Assert.True(Bar(screens[1], "KcalEarnedBar") > earned);
        }

        [Fact]
        public void MealsAreListedAddedAndRemoved()
        {
            // Screens by index: 1 is the Eat page, 5 is after adding the apple, 7 after the
            // invalid "abc" kcal, 8 after dismissing the error, 9 after tapping X, and 10 after
            // going back.
            var screens = Phone.Run(App, "tap Eat; set Time 12:30; type Kcal 95; type Food Apple; tap Add; type Kcal abc; tap Add; ok; tap X; back");
            Assert.Contains("ListBox MealEntryListBox:\n  08:00 | Breakfast Burrito | 350 | [X]\n  08:01 | Orange Juice | 120 | [X]\n  08:02 | Coffee w/ Cream and Sugar | 50 | [X]\n", screens[1]);
            // The new meal is appended after the seeded ones, and both text boxes are emptied.
            Assert.Contains("  08:02 | Coffee w/ Cream and Sugar | 50 | [X]\n  12:30 | Apple | 95 | [X]\n", screens[5]);
            Assert.Contains("TextBox Kcal: \"\"\nFood\nTextBox Food: \"\"", screens[5]);
            Assert.Contains("message box: Error: The Kcal field is not valid. [ok]", screens[7]);
            // Four rows remain after the error, so the rejected entry added nothing.
            Assert.Equal(4, screens[8].Split('\n').Count(l => l.EndsWith("| [X]")));
            // Tapping X removed the first row, Breakfast Burrito, leaving Orange Juice first.
            Assert.Contains("ListBox MealEntryListBox:\n  08:01 | Orange Juice", screens[9]);
            Assert.Contains("== KcalPage", screens[10]);
        }

        [Fact]
        public void SettingsAreShownChangedAndKeptAcrossRestarts()
        {
            // Both runs below receive this folder as PHONE_ISOSTORE, so saved settings survive the
            // restart.
            var store = Phone.NewFolder();
            // Each \b reaches the host as a literal backslash-b. The four before 2200 and the
            // three before 160 match the digit counts of the defaults 2000 and 150, which the
            // asserted results replace.
            var screens = Phone.Run(App, "tap settings; type SteadyState \\b\\b\\b\\b2200; check Predictive; pick FrameSizePicker Large; "
                + "pick MetabolismPicker Warm; set HeightSlider 70; check Female; type TargetWeightTextBox \\b\\b\\b160; "
                + "set TargetBodyFatSlider 17.46; set TargetRateSlider 1.24; set WakeupTime 07:15; set LastMealTime 20:00; back; tap settings; quit", store);
            // Screen 1 is the settings page with its defaults, before any change.
            Assert.Contains("TextBox SteadyState: \"2000\"\nDetermined by\n(o) Heuristic\n( ) Predictive\n"
                + "ListPicker FrameSizePicker: Medium [Small; Medium; Large]\nListPicker MetabolismPicker: Neutral [Cold; Cool; Neutral; Warm; Hot]\n"
                + "Height (inches): | 66\nSlider HeightSlider: 66\nSex\n(o) Male\n( ) Female\n"
                + "Target weight\nTextBox TargetWeightTextBox: \"150\"\nTarget body fat (%): | 20\nSlider TargetBodyFatSlider: 20\n"
                + "Target rate: | 0\nSlider TargetRateSlider: 0\nTimePicker WakeupTime: 06:30\nTimePicker LastMealTime: 18:30\n", screens[1]);

            // The slider inputs 17.46 and 1.24 appear as 17.5 and 1.2, rounded to one decimal.
            const string Targets = "Target weight\nTextBox TargetWeightTextBox: \"160\"\nTarget body fat (%): | 17.5\nSlider TargetBodyFatSlider: 17.5\n"
                + "Target rate: | 1.2\nSlider TargetRateSlider: 1.2\nTimePicker WakeupTime: 07:15\nTimePicker LastMealTime: 20:00\n";
            // Screen 14 is the settings page reopened in the same run after back.
            Assert.Contains(Targets, screens[14]);
            // A fresh host on the same store must show every changed value rather than the
            // defaults.
            var again = Phone.Run(App, "tap settings", store)[1];
            Assert.Contains("TextBox SteadyState: \"2200\"\nDetermined by\n( ) Heuristic\n(o) Predictive\n"
                + "ListPicker FrameSizePicker: Large [Small; Medium; Large]\nListPicker MetabolismPicker: Warm [Cold; Cool; Neutral; Warm; Hot]\n"
                + "Height (inches): | 70\nSlider HeightSlider: 70\nSex\n( ) Male\n(o) Female\n" + Targets, again);
        }

        [Fact]
        public void SlidersRoundTheirValues()
        {
            var screens = Phone.Run(App, "tap settings; set HeightSlider 70.6; set TargetBodyFatSlider 17.46");
            // Height rounds to a whole inch, 70.6 to 71, while body fat keeps one decimal.
            Assert.Contains("Height (inches): | 71\nSlider HeightSlider: 71\n", screens[2]);
            Assert.Contains("Target body fat (%): | 17.5\nSlider TargetBodyFatSlider: 17.5\n", screens[3]);
        }

        [Fact]
        public void EarnedGrowsThroughTheWindowAndStopsAtTarget()
        {
            var now = DateTime.Now.TimeOfDay;
            // Now sits midway between wakeup and last meal, so half of the 2000 target, 1000, is
            // earned.
            var model = new KcalModel { WakeupTime = now - TimeSpan.FromHours(1), LastMeal = now + TimeSpan.FromHours(1), Target = 2000 };
            model.UpdateEarned();
            Assert.Equal(1000, model.Earned);

            // With both times past, the whole target is earned.
            model.WakeupTime = now - TimeSpan.FromHours(2);
            model.LastMeal = now - TimeSpan.FromHours(1);
            model.UpdateEarned();
            Assert.Equal(2000, model.Earned);

            // With both times still ahead, nothing is earned yet.
            model.WakeupTime = now + TimeSpan.FromHours(1);
            model.LastMeal = now + TimeSpan.FromHours(2);
            model.UpdateEarned();
            Assert.Equal(0, model.Earned);
        }

        [Fact]
        public void ConsumedCountsOnlyTodaysMeals()
        {
            var model = new KcalModel { Target = 2000 };
            // Only the 08:00 entry counts. The one a minute before midnight belongs to yesterday,
            // and the entry exactly at midnight is not counted either, giving 1000.
            model.TodaysMealEntryList = new ObservableCollection<MealEntry>
            {
                new MealEntry { TimeStamp = DateTime.Today.AddHours(8), Kcal = 1000 },
                new MealEntry { TimeStamp = DateTime.Today.AddMinutes(-1), Kcal = 300 },
                new MealEntry { TimeStamp = DateTime.Today, Kcal = 200 },
            };
            Assert.Equal(1000, model.Consumed);
            // Adding to the collection does not refresh Consumed; it changes only after
            // UpdateConsumed.
            model.TodaysMealEntryList.Add(new MealEntry { TimeStamp = DateTime.Today.AddHours(12), Kcal = 500 });
            Assert.Equal(1000, model.Consumed);
            model.UpdateConsumed();
            Assert.Equal(1500, model.Consumed);
            // 1500 of the 2000 target is 75 percent, leaving 500.
            Assert.Equal(75, model.ProgressPercent);
            Assert.Equal(500, model.Remaining);
        }

        [Fact]
        public void EnumNamesComeInOrderAndOnlyForEnums()
        {
            Assert.Equal(new[] { "Cold", "Cool", "Neutral", "Warm", "Hot" }, Enum<MetabolismEnum>.GetNames());
            // Enum<T> rejects a non-enum type argument at call time with ArgumentException.
            Assert.Throws<ArgumentException>(() => Enum<int>.GetNames());
        }
    }
}
