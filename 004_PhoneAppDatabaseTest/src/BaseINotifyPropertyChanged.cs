/*
 * Shared base for view models: NotifyPropertyChanged raises PropertyChanged with the given
 * property name, and does nothing while no handler is subscribed.
 */
namespace PhoneAppDatabaseTest
{
    using System.ComponentModel;

    public class BaseINotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
