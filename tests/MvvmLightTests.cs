/*
 * Tests the MVVM Light sample through PhoneHost screens and directly through its view models. Main
 * holds the main page's text up to its Busy value, so tests can append True or False.
 * QuitCleansUpTheViewModels also exercises the static ViewModelLocator members.
 */
using System.Collections.Generic;
using System.Linq;
using MvvmLightSample.ViewModel;
using Xunit;

namespace Tests
{
    public class MvvmLightTests
    {
        private const string App = "MvvmLightSample";
        private const string Main = "== MainPage\nMVVM LIGHT\nMy page:\nWelcome to MVVM Light\nBusy: ";

        [Fact]
        public void StartShowsTheMainViewModel()
        {
            // The first screen of a run is the start screen; quit only ends the run.
            Assert.Equal("start\n" + Main + "False\n[Set busy]\n[Go to page 2]\n", Phone.Run(App, "quit")[0]);
        }

        [Fact]
        public void SetBusyClearsItselfThroughTheUIThread()
        {
            // Screen 1, right after the tap, shows busy; screen 2, after four seconds, shows it
            // cleared again.
            var screens = Phone.Run(App, "tap Set busy; wait 4");
            Assert.Contains("Busy: True\n", screens[1]);
            Assert.Contains("Busy: False\n", screens[2]);
        }

        [Fact]
        public void PagesNavigateAndShareTheViewModels()
        {
            // Indexes: 1 is page 2, 2 is back on main, 5 is main after Set busy, 6 is page 2 after
            // back, and 7 is the earlier main page after a second back.
            var screens = Phone.Run(App, "tap Go to page 2; tap Go back; tap Go to page 2; tap Go to main page; tap Set busy; back; back");
            Assert.Contains("== Page2\nMVVM LIGHT\nPage 2\nWelcome to Page 2\n[Go to main page]\n[Go back]\n", screens[1]);
            Assert.Contains(Main + "False", screens[2]);
            Assert.Contains(Main + "True", screens[5]);
            Assert.Contains("== Page2", screens[6]);
            // The main page from earlier in the back stack also shows True, which was set from the
            // later main page, so both use one view model.
            Assert.Contains(Main + "True", screens[7]);
        }

        [Fact]
        public void QuitCleansUpTheViewModels()
        {
            // After quit the host prints a closing screen, and that is the last output.
            Assert.Equal("quit\n(closed)\n", Phone.Run(App, "tap Go to page 2; quit").Last());

            var locator = new ViewModelLocator();
            var main = locator.Main;
            var page2 = locator.Page2Model;
            // After Cleanup the locator hands out new instances for both properties.
            ViewModelLocator.Cleanup();
            Assert.NotSame(main, locator.Main);
            Assert.NotSame(page2, locator.Page2Model);
            ViewModelLocator.ClearMain();
            ViewModelLocator.Cleanup();
        }

        [Fact]
        public void IsBusyNotifiesOnlyWhenItChanges()
        {
            var model = new MainViewModel();
            var changes = new List<string>();
            model.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
            // Re-setting the initial false and repeating true raise nothing; only the change to
            // true is reported.
            model.IsBusy = false;
            model.IsBusy = true;
            model.IsBusy = true;
            Assert.Equal(new[] { "IsBusy" }, changes);
        }
    }
}
