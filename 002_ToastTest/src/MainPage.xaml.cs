/*
 * Page whose button handler raises ten toasts titled "A toast", either through ToastHelper, which
 * shows them one after another, or as ten separate ToastPrompt instances, each shown as soon as it
 * is created.
 */
using System.Windows;
using Microsoft.Phone.Controls;

namespace ToastTest
{
	public partial class MainPage : PhoneApplicationPage
	{
		public MainPage()
		{
			InitializeComponent();
		}

        private void OnSend10Toasts(object sender, RoutedEventArgs e)
        {
            var title = "A toast";

            for (var i = 0; i < 10; i++ )
            {
                // i runs from 0 to 9, giving "Toast #0" through "Toast #9".
                var message = string.Format("Toast #{0}", i);

                if (cbUseToastHelper.IsChecked.Value)
                    ToastHelper.ShowMessage(title, message);
                else
                {
                    var toast = new Coding4Fun.Phone.Controls.ToastPrompt
                    {
                        Title = title,
                        Message = message,
                        TextOrientation = System.Windows.Controls.Orientation.Vertical,
                    };

                    toast.Show();
                }
            }
        }
	}
}
