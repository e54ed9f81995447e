/*
 * Passes values through unchanged toward the view and, on the way back, turns an empty string into
 * null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Common
{
    public class EmptyToNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null stays null, and whitespace such as " " is kept, because only an empty string
            // matches.
            if (value is string stringValue && string.IsNullOrEmpty(stringValue))
            {
                return null;
            }
            else
            {
                return value;
            }
        }
    }
}
