/*
 * Base for the bindable models; OnPropertyChanged raises PropertyChanged, defaulting the name to
 * the calling member, and does nothing when no handler is attached.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace CommonRegister.Models
{
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
