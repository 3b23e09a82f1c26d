/*
 * Base class that raises PropertyChanged with the given property name, and does nothing when no
 * handler is subscribed.
 */
using System.ComponentModel;

namespace CalorieWatch
{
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
