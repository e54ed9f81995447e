/*
 * Converts a bool into a grid row height so that a row can be shown or collapsed through a
 * binding.
 */
using System.Globalization;
using System;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Common
{
    public class BoolToRowHeightConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool boolValue;

            if (value is bool)
            {
                boolValue = (bool)value;
            }
            else
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(bool)}", nameof(value));
            }

            // True yields one star, which shares the remaining space with other star rows; false
            // yields an absolute height of zero. Input that is not a bool throws above.
            return boolValue ? new GridLength(1, GridUnitType.Star) : new GridLength(0, GridUnitType.Absolute);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
