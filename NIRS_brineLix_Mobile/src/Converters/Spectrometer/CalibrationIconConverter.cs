/*
 * Picks a crosshairs icon file name from a bool: false yields the orange image and true yields the
 * green one.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Spectrometer
{
    public class CalibrationIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool canAstigmatismBeCalculated;
            // Null or a value that is not a bool throws ArgumentException instead of falling back
            // to an icon.
            if (value is bool)
            {
                canAstigmatismBeCalculated = (bool) value;
            }
            else
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(bool)}", nameof(value));
            }

            if (!canAstigmatismBeCalculated)
            {
                return "crosshairs_small_orange.png";
            }
            return "crosshairs_small_green.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
