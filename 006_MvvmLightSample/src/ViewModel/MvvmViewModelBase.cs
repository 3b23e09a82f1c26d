using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.ComponentModel;
using System.Threading;
using GalaSoft.MvvmLight.Threading;

namespace MvvmLightSample.ViewModel
{
    /// <summary>
    /// This is the base class of all MVVM view models. This class subclasses <see cref="ViewModelBase"/> and adds specific 
    /// functionality to use in an MVVM application.
    /// </summary>
    public abstract class MvvmViewModelBase : ViewModelBase
    {
        private bool _isBusy;
        private int _busyRuns;

        /// <summary>
        /// Gets or sets the <see cref="SetBusyCommand" /> property.
        /// </summary>
        public RelayCommand SetBusyCommand { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is busy.
        /// </summary>
        /// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                // Skipping equal values avoids raising PropertyChanged when nothing changed.
                if (value == _isBusy)
                {
                    return;
                }

                _isBusy = value;
                // The string must match the property name exactly or the "Busy: {0}" binding never
                // refreshes.
                this.RaisePropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Gets the name of the page.
        /// </summary>
        /// <value>The name of the page.</value>
        public abstract string PageName
        {
            get;
        }

        /// <summary>
        /// Gets the welcome message.
        /// </summary>
        /// <value>The welcome.</value>
        public abstract string Welcome
        {
            get;
        }

        /// <summary>
        /// Gets the application title.
        /// </summary>
        /// <value>The application title.</value>
        public string ApplicationTitle
        {
            get
            {
                return "MVVM LIGHT";
            }
        }

        /// <summary>
        /// Initializes a new instance of the MvvmViewModelBase class.
        /// </summary>
        public MvvmViewModelBase()
        {
            // In the designer, IsBusy stays at its default and SetBusyCommand stays null.
            if (this.IsInDesignMode)
            {
                return;
            }

            this.IsBusy = false;
            // Each execution starts a new worker, so pressing the button again while busy starts
            // another three-second run, and the last one to finish clears IsBusy.
            this.SetBusyCommand = new RelayCommand(() => this.SetIsBusy());
        }

        /// <summary>
        /// Sets the view model as busy and starts the simulated background work.
        /// </summary>
        protected void SetIsBusy()
        {
            this._busyRuns++;
            this.IsBusy = true;

            // The worker is not kept in a field, so nothing outside this method can cancel it even
            // though cancellation is enabled.
            var worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
            worker.WorkerSupportsCancellation = true;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Handles the DoWork event of the worker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs" /> instance containing the event data.</param>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            // Detaching the handler inside the run means each worker executes this handler once.
            worker.DoWork -= new DoWorkEventHandler(this.worker_DoWork);
            // Blocks only the worker thread; the UI stays responsive for the three seconds.
            Thread.Sleep(TimeSpan.FromSeconds(3));

            // update your view(s) via a call to back on the UI Thread...
            DispatcherHelper.CheckBeginInvokeOnUI(() => 
            {
                // The setter raises PropertyChanged, so it is marshalled to the UI thread, where
                // the binding can update the view; this depends on DispatcherHelper.Initialize
                // having run in the App constructor. Runs still sleeping keep it busy.
                this.IsBusy = --this._busyRuns > 0;
            });
        }
    }
}
