/*
 * Code-behind for the second page, whose two buttons either step back through the navigation
 * history or navigate to the main page again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace MvvmLightSample
{
    public partial class Page2 : PhoneApplicationPage
    {
        public Page2()
        {
            InitializeComponent();
        }

        private void goBackButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.GoBack();
        }

        private void navigateButton_Click(object sender, RoutedEventArgs e)
        {
            // This adds a new history entry rather than returning to the earlier one.
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
    }
}
