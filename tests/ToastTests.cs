/*
 * Tests two apps, Coding4FunDemo and ToastTest, through PhoneHost screens. It also creates the
 * Pause control directly and reads its non-public button field by reflection. ToastTest screens
 * are searched for lines starting with "toast:" to see which toasts are showing after each
 * command.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using Xunit;

namespace Tests
{
    public class ToastTests
    {
        [Fact]
        public void PauseShowsItsButtonAndFillsTheField()
        {
            // The first screen of a run given the Pause control lists its button.
            Assert.Contains("[btnSecondPage]", Phone.Run("Coding4FunDemo", "", control: "Coding4FunDemo.Pause")[0]);

            var pause = new Coding4FunDemo.Pause();
            // btnSecondPage is a non-public instance field; the check passes only if it holds the
            // grid's single child.
            var button = (Button)typeof(Coding4FunDemo.Pause).GetField("btnSecondPage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pause);
            Assert.Same(((Grid)pause.Content).Children.Single(), button);
        }

        [Fact]
        public void StartShowsTheMainPage()
        {
            var start = Phone.Run("ToastTest", "")[0];
            // Use ToastHelper starts checked.
            Assert.StartsWith("start\n== MainPage\nTOAST TEST\ntoasts\n[x] Use ToastHelper\n[Send 10 toasts]\n", start);
        }

        [Fact]
        public void ToastHelperShowsTheToastsOneAtATimeInOrder()
        {
            var screens = Phone.Run("ToastTest", "tap Send 10 toasts; wait 2.5");
            // Single demands exactly one toast line: right after the tap only Toast #0 is up, and
            // after 2.5 s only Toast #1.
            Assert.Equal("toast: A toast: Toast #0", screens[1].Split('\n').Where(l => l.StartsWith("toast:")).Single());
            Assert.Equal("toast: A toast: Toast #1", screens[2].Split('\n').Where(l => l.StartsWith("toast:")).Single());
        }

        [Fact]
        public void WithoutToastHelperAllTenShowAtOnce()
        {
            var screens = Phone.Run("ToastTest", "uncheck Use ToastHelper; tap Send 10 toasts");
            Assert.Contains("[ ] Use ToastHelper", screens[1]);
            var toasts = screens[2].Split('\n').Where(l => l.StartsWith("toast:"));
            // With the box unchecked, all ten toasts appear on one screen, in order from 0 to 9.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => "toast: A toast: Toast #" + i), toasts);
        }

        [Fact]
        public void QuitClosesTheApp()
        {
            // The tap after quit yields no screen, so the quit screen stays last.
            var screens = Phone.Run("ToastTest", "quit; tap Send 10 toasts");
            Assert.Equal("quit\n(closed)\n", screens.Last());
        }

        [Fact]
        public void ToastHelperStartsANewChainOnceTheQueueHasEmptied()
        {
            var screens = Phone.Run("ToastTest", "tap Send 10 toasts; wait 22; tap Send 10 toasts");
            // After waiting 22 s no toast is showing, and a new tap then starts again with Toast
            // #0 alone.
            Assert.DoesNotContain("toast:", screens[2]);
            Assert.Equal("toast: A toast: Toast #0", screens[3].Split('\n').Where(l => l.StartsWith("toast:")).Single());
        }
    }
}
