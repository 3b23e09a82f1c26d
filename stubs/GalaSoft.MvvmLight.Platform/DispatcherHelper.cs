// Stand-in for MVVM Light's DispatcherHelper: runs actions on the UI thread's dispatcher.
using System;
using System.Windows.Threading;

namespace GalaSoft.MvvmLight.Threading
{
    public static class DispatcherHelper
    {
        public static Dispatcher UIDispatcher { get; private set; }

        /// <summary>Call on the UI thread: its dispatcher is the one the actions go to.</summary>
        public static void Initialize()
        {
            UIDispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>Runs the action at once on the UI thread, or queues it there from another thread.</summary>
        public static void CheckBeginInvokeOnUI(Action action)
        {
            if (UIDispatcher.CheckAccess()) action();
            else UIDispatcher.BeginInvoke(DispatcherPriority.Normal, action);
        }
    }
}
