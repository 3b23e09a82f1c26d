/*
 * Code-behind for the workout log page: it creates one WorkoutViewModel, binds the page and its
 * three lists to it, and turns button presses into saves and deletes. Adding a workout checks the
 * date and minutes, prices the chosen exercise at the stored weight and hands a new Workout to the
 * view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using CalorieWatch.Models;
using CalorieWatch.ViewModels;

namespace CalorieWatch
{
    public partial class WorkoutLogPage : PhoneApplicationPage
    {
        /// <summary>
        /// Keys allowed in the minutes box: Backspace and keypad digits; anything else, top-row
        /// digit keys included, is swallowed.
        /// </summary>
        private readonly Key[] _numeric = 
        {
            Key.Back,
            Key.NumPad0, Key.NumPad1,Key.NumPad2,Key.NumPad3,Key.NumPad4,Key.NumPad5,Key.NumPad6,Key.NumPad7,Key.NumPad8,Key.NumPad9
        };

        private WorkoutViewModel _workoutViewModel;

        // Constructor
        public WorkoutLogPage()
        {

            InitializeComponent();
            
            _workoutViewModel = new WorkoutViewModel();

            LayoutRoot.DataContext = _workoutViewModel;
            ExercisePicker.ItemsSource = _workoutViewModel.ExerciseList;
            WorkoutListBox.ItemsSource = _workoutViewModel.RecentWorkoutList;
            HistoricalWorkoutListBox.ItemsSource = _workoutViewModel.WorkoutList; 
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            if (!DatePicker.Value.HasValue)
            {
                MessageBox.Show("Please select a Date.", "Error", MessageBoxButton.OK);
                return;
            }
    
            // A failed parse leaves minutes at 0, so empty or non-numeric text gets the same
            // message as zero.
            int.TryParse(TimespanPicker.Text, out var minutes);
            if (minutes <= 0)
            {
                MessageBox.Show("Minimum activity is at least 1 minute.", "Error", MessageBoxButton.OK);
                return;
            }
            
            // Long entries such as 120 minutes need an explicit OK; Cancel drops the whole add.
            if (minutes >= 100)
            {
                var minutesVerified = MessageBox.Show(string.Format("The workout is {0} minutes long?", minutes), "Verify", MessageBoxButton.OKCancel);
                if (minutesVerified == MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            
            var exercise = (Exercise)ExercisePicker.SelectedItem;
            // Calories use the last stored weight, 150 lb unless changed, not a weight entered
            // here.
            var kcals = exercise.CalculateKcals(Settings.LastWeight.Value, minutes);

            // ID 0 because the mapping marks ID as database-generated; the view model saves and
            // then reloads its lists.
            _workoutViewModel.SaveWorkoutEntry(new Workout
                { 
                    ID = 0,
                    Date = DatePicker.Value.Value,
                    Exercise = exercise,
                    Kcal = kcals
                });

            // Resets the picker for the next entry; the other inputs keep their values.
            this.DatePicker.Value = DateTime.Today;
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            var confirmation = MessageBox.Show("Are you sure you want to Delete this entry?", "Confirmation", MessageBoxButton.OKCancel);
            if (confirmation == MessageBoxResult.OK)
            {
                // The clicked button's Tag is taken as the Workout to delete.
                _workoutViewModel.DeleteWorkoutEntry((Workout)((sender as Button).Tag));
            }
        }

        private void TimespanPickerTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (Array.IndexOf(_numeric, e.Key) == -1) // not a numeric character
            {
                e.Handled = true; // prevent further handling
            }
        }
    }
}
