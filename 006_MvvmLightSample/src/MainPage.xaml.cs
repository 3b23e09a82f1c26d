/*
 * Code-behind for the main page, where one button runs the bound view model's busy command and the
 * other navigates forward to Page2.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using MvvmLightSample.ViewModel;

namespace MvvmLightSample
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
        }

        private void toggleBusyButton_Click(object sender, RoutedEventArgs e)
        {
            // The as-cast gives null when no MainViewModel is bound as the DataContext, and the
            // click is then ignored.
            MainViewModel vm = this.DataContext as MainViewModel;

            if (vm == null)
            {
                return;
            }

            vm.SetBusyCommand.Execute(null);
        }

        private void navigateButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Page2.xaml", UriKind.Relative));
        }
    }
}
