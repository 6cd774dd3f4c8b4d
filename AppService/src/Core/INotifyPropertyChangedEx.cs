/*
 * Extends property change notification with a switch for notifying, a raise by name and a refresh.
 */
using System.ComponentModel;

namespace AppService.Core
{
    public interface INotifyPropertyChangedEx : INotifyPropertyChanged
    {
        bool IsNotifying { get; set; }

        void NotifyOfPropertyChange(string propertyName);

        void Refresh();
    }
}
