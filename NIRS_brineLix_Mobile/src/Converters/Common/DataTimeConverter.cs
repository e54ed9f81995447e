/*
 * Formats a DateTimeOffset as a local short date when it falls on another day, or as a local long
 * time when it falls on today.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Common
{
    public class DataTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTimeOffset dateTimeOffset;

            if (value is DateTimeOffset)
            {
                dateTimeOffset = (DateTimeOffset) value;
            }
            else
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(DateTimeOffset)}", nameof(value));
            }

            // Date reads the calendar day in the value's own offset, while DateTime.Today reads
            // the device's local day.
            if (dateTimeOffset.Date != DateTime.Today.Date)
            {
                // Both branches format with the thread's current culture, and the culture argument
                // is not used.
                return dateTimeOffset.LocalDateTime.ToString("d");
            }
            else
            {
                return dateTimeOffset.LocalDateTime.ToString("T");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
