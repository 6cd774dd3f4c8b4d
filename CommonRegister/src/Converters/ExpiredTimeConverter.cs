/*
 * Formats an expiry timestamp for a one-way binding: null and 0 both give "--", and any other
 * value gives its date as yyyy-MM-dd.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CommonRegister.HelpersInternal;

namespace CommonRegister.Converters
{
    /// <summary>
    /// Unix time in seconds to its local date; 0 (no expiry) gives "--".
    /// </summary>
    public class ExpiredTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null becomes 0UL so it falls into the "--" case; a negative or non-numeric value
            // throws here.
            var time = System.Convert.ToUInt64(value ?? 0UL);
            return time == 0 ? "--" : ConvertHelper.ConvertTime(time).ToString("yyyy-MM-dd");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
