using System.Windows;

namespace AppService.Core
{
    /// <summary>
    /// One argument of an ActionMessage, passed by position.
    /// </summary>
    public class Parameter : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(Parameter));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
