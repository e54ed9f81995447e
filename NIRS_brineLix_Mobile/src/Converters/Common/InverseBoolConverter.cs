/*
 * Negates a bool for one-way bindings, so true shows as false and false as true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Common
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool boolValue;

            // Null or a value that is not a bool, for example the string "true", throws
            // ArgumentException instead of being parsed.
            if (value is bool)
            {
                boolValue = (bool) value;
            }
            else
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(bool)}", nameof(value));
            }

            return !boolValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
