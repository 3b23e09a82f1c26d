namespace PhoneAppDatabaseTest
{
    using System;
    using System.Windows;
    using System.Windows.Navigation;
    using System.Windows.Threading;
    using Microsoft.Phone.Controls;

    public partial class KcalPage : PhoneApplicationPage
    {
        private DispatcherTimer _KcalUpdateTimer;
        private KcalViewModel _KcalViewModel = new KcalViewModel();

        public KcalPage()
        {
            this.InitializeComponent();
            // Binds the page to the model itself, not to the view model.
            LayoutRoot.DataContext = _KcalViewModel.KcalManager;

            //Force it to update once...
            this.KcalUpdate_Tick(this, new EventArgs());

            //..and then every few seconds...
            _KcalUpdateTimer = new DispatcherTimer();
            // Earned calories are time-based, so they are recomputed every 5 seconds while the
            // timer runs.
            _KcalUpdateTimer.Interval = TimeSpan.FromSeconds(5);
            // The timer holds a reference to this page through this handler, so it runs only
            // while the page is shown.
            _KcalUpdateTimer.Tick += new EventHandler(KcalUpdate_Tick);
            _KcalUpdateTimer.Start();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            _KcalUpdateTimer.Start();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            _KcalUpdateTimer.Stop();
        }

        private void KcalUpdate_Tick(object sender, EventArgs e)
        {
            //Simply update the progress bars...
            _KcalViewModel.KcalManager.UpdateEarned();
        }

        private void EatButton_Click(object sender, RoutedEventArgs e)
        {
            //Navigate to the Meal Entry Page...
           this.NavigationService.Navigate(new Uri("/MealEntryPage.xaml", UriKind.Relative));
        }

        private void ApplicationBarSettings_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/SettingsPage.xaml", UriKind.Relative));
        }
    }
}
