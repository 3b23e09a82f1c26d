namespace MvvmLightSample.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Static fields are shared by every ViewModelLocator instance, so the XAML resource and
        /// all pages get the same view model objects.
        /// </summary>
        private static MainViewModel _main;
        private static Page2ViewModel _page2;

        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            // Creating both eagerly means ClearMain finds non-null fields unless it has already
            // been called once.
            CreateMain();
            CreatePage2();
        }

        /// <summary>
        /// Gets the Main property.
        /// </summary>
        public static MainViewModel MainStatic
        {
            get
            {
                if (_main == null)
                {
                    CreateMain();
                }

                return _main;
            }
        }

        /// <summary>
        /// Gets the Page2 property.
        /// </summary>
        public static Page2ViewModel Page2Static
        {
            get
            {
                // CreatePage2 is a no-op once _page2 exists, so this getter returns the same
                // instance until ClearMain resets it.
                CreatePage2();
                return ViewModelLocator._page2;
            }
        }

        private static void CreatePage2()
        {
            if (_page2 == null)
            {
                _page2 = new Page2ViewModel();
            }
        }

        /// <summary>
        /// Gets the Main property.
        /// </summary>
        public MainViewModel Main
        {
            get
            {
                return ViewModelLocator.MainStatic;
            }
        }

        /// <summary>
        /// Gets the Page2Model property.
        /// </summary>
        public Page2ViewModel Page2Model
        {
            get
            {
                return ViewModelLocator.Page2Static;
            }
        }

        /// <summary>
        /// Provides a deterministic way to delete the Main property.
        /// </summary>
        public static void ClearMain()
        {
            // Calls Cleanup on each view model that exists before dropping it, so a second call
            // without recreating them does nothing.
            _main?.Cleanup();
            _main = null;

            _page2?.Cleanup();
            _page2 = null;
        }

        /// <summary>
        /// Provides a deterministic way to create the Main and perform other Init...() members
        /// </summary>
        public static void CreateMain()
        {
            if (_main == null)
            {
                _main = new MainViewModel();
            }
        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        public static void Cleanup()
        {
            // Disposes both the main and the page 2 view models, not only Main.
            ClearMain();
        }
    }
}
