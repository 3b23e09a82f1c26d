using GalaSoft.MvvmLight;

namespace MvvmLightSample.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class Page2ViewModel : MvvmViewModelBase
    {
        /// <summary>
        /// Gets the name of the page.
        /// </summary>
        /// <value>The name of the page.</value>
        public override string PageName
        {
            get
            {
                // Bound to the PageTitle text block on Page2.xaml.
                return "Page 2";
            }
        }

        /// <summary>
        /// Gets the welcome message.
        /// </summary>
        /// <value>The welcome.</value>
        public override string Welcome
        {
            get
            {
                return "Welcome to Page 2";
            }
        }

        /// <summary>
        /// Initializes a new instance of the Page2ViewModel class.
        /// </summary>
        public Page2ViewModel()
        {
        }
    }
}
