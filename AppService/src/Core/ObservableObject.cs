/*
 * Exposes one value as a WPF dependency property, so it can take bindings and styles, and passes
 * each change on to INotifyPropertyChanged listeners.
 */
using System.ComponentModel;
using System.Windows;

namespace AppService.Core
{
    public class ObservableObject<T> : FrameworkElement, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",typeof(T),typeof(ObservableObject<T>),new PropertyMetadata(default(T), ValueChangedCallback));

        public T Value
        {
            get => (T)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// WPF calls this only when the effective value changes, so PropertyChanged for Value is
        /// never raised for equal values.
        /// </summary>
        private static void ValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ObservableObject<T> observableObject = (ObservableObject<T>)d;
            observableObject.PropertyChanged?.Invoke(observableObject, new PropertyChangedEventArgs(nameof(Value)));
        }
    }
}
