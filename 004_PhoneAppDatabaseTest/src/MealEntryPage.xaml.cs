/*
 * Lets the user add and delete meal entries: the page owns a MealEntryViewModel, binds its list
 * box to that view model's meal list, and after each add, delete or arrival at the page asks the
 * calorie model to recompute the consumed and earned totals.
 */
using PhoneAppDatabaseTest.ViewModels;

namespace PhoneAppDatabaseTest
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;

    public partial class MealEntryPage : PhoneApplicationPage
    {
        private MealEntryViewModel _MealEntryViewModel = new MealEntryViewModel();

        public MealEntryPage()
        {
            InitializeComponent();

            LayoutRoot.DataContext = _MealEntryViewModel;
            // The list box shows the view model's ObservableCollection itself, so adding to or
            // removing from it updates the list on screen.
            MealEntryListBox.ItemsSource = _MealEntryViewModel.KcalManager.TodaysMealEntryList;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            this.UpdateCalculations();
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's Tag carries the MealEntry it belongs to; that entry is removed
            // from the page's list and the totals are recomputed.
            _MealEntryViewModel.KcalManager.TodaysMealEntryList.Remove((MealEntry)(sender as Button).Tag);
            this.UpdateCalculations();
        }

        private void UpdateCalculations()
        {
            _MealEntryViewModel.KcalManager.UpdateConsumed();
            _MealEntryViewModel.KcalManager.UpdateEarned();
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
           // Checks run in order and stop at the first failure: text such as "12.5" or an empty
           // field fails int.TryParse and shows its message before the time is looked at.
           int kcalcount;

           //Kcal was not a valid int
           if (!int.TryParse(Kcal.Text, out kcalcount))
           {
                MessageBox.Show("The Kcal field is not valid.", "Error", MessageBoxButton.OK);
           }
           //TimeStamp was not selected...
           else if (!Time.Value.HasValue)
           {
               MessageBox.Show("Please select a date.", "Error", MessageBoxButton.OK);
           }

           //We're good to go..
           else
           {
            //Add the entry...
            _MealEntryViewModel.KcalManager.TodaysMealEntryList.Add(new MealEntry()
            {
                ID = 0,
                FoodName = Food.Text,
                TimeStamp = Time.Value.Value,
                Kcal = kcalcount
            });

            //Update our totals...
            this.UpdateCalculations();

            //Reset our date to current...
            Time.Value = DateTime.Now;

            //Reset our Food + Kcal to empty string...
            Food.Text =  string.Empty;
            Kcal.Text = string.Empty;
           }
        }
    }
}
