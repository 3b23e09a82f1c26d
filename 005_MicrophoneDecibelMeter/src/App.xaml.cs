/*
 * Sets up the phone app's lifetime. The constructor hooks unhandled exceptions, loads the XAML and
 * creates the root frame. The frame becomes the visible root only after its first navigation
 * finishes. When a debugger is attached, navigation failures and unhandled exceptions break into
 * it; otherwise those handlers do nothing.
 */
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace MicrophoneDecibelMeter
{
    public partial class App : Application
    {
		public PhoneApplicationFrame RootFrame { get; private set; }

		/// <summary>
		/// Guards InitializePhoneApplication so a repeated call cannot create a second frame and
		/// lose the first one's handlers.
		/// </summary>
		private bool phoneApplicationInitialized = false;

		public App()
		{
			UnhandledException += Application_UnhandledException;

			InitializeComponent();

			InitializePhoneApplication();

			if (Debugger.IsAttached)
			{
				Application.Current.Host.Settings.EnableFrameRateCounter = true;

				PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
			}
		}

		private void Application_Launching(object sender, LaunchingEventArgs e)
		{
		}

		private void Application_Activated(object sender, ActivatedEventArgs e)
		{
		}

		private void Application_Deactivated(object sender, DeactivatedEventArgs e)
		{
		}

		private void Application_Closing(object sender, ClosingEventArgs e)
		{
		}

		private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
		{
			if (Debugger.IsAttached)
			{
				Debugger.Break();
			}
		}

		private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
		{
			if (Debugger.IsAttached)
			{
				Debugger.Break();
			}
		}

		private void InitializePhoneApplication()
		{
			if (phoneApplicationInitialized)
				return;

			RootFrame = new PhoneApplicationFrame();
			RootFrame.Navigated += CompleteInitializePhoneApplication;

			RootFrame.NavigationFailed += RootFrame_NavigationFailed;

			phoneApplicationInitialized = true;
		}

		private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
		{
			// The frame is shown only once the first page has navigated in, so no empty frame is
			// displayed.
			if (RootVisual != RootFrame)
				RootVisual = RootFrame;

			// The handler unsubscribes itself, so later navigations do not run it again.
			RootFrame.Navigated -= CompleteInitializePhoneApplication;
		}
	}
}
