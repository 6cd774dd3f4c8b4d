using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ScreenshotOCR.Controls
{
    /// <summary>
    /// Shows an element when the bound value, as text, equals the ConverterParameter (a page type,
    /// a state, True); otherwise collapses it.
    /// </summary>
    public class EqualsToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString() == parameter?.ToString() ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
