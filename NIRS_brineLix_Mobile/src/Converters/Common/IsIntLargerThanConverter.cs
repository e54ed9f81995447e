/*
 * Tests whether a bound int is strictly greater than a threshold given as the converter parameter,
 * and returns a bool.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Common
{
    public class IsIntLargerThanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int cmp;
            if (value is int)
            {
                cmp = (int)value;
            }
            else
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(int)}", nameof(value));
            }

            int parameterValue = GetParameter(parameter);

            // The comparison is strict: value 3 with parameter "2" gives true, and value 2 with
            // parameter "2" gives false.
            return cmp > parameterValue;
        }

        private int GetParameter(object parameter)
        {
            if (parameter is int parameterInt)
            {
                return parameterInt;
            }
            else if (parameter is string parameterString)
            {
                // int.Parse uses the current culture and throws FormatException on text such as
                // "two" or an empty string, and OverflowException for numbers beyond the Int32
                // range.
                return int.Parse(parameterString);
            }
            else
            {
                throw new ArgumentException($"Parameter {nameof(parameter)} must be of type {typeof(int)}", nameof(parameter));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
