/*
 * Chooses a brush from a progress count and a target: an int progress at or above the int passed
 * as converter parameter gives the shared green brush, and anything below gives the shared grey
 * brush.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Calibration
{
    /// <summary>
    /// Both brushes are built once, when the type is first used, so Application.Current must exist
    /// by then and hold "BrinelixGrey" and "BrinelixGreen".
    /// </summary>
    public class ProgressToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Public, static and writable, so every converter instance returns this same brush object,
        /// and any code that reassigns the field changes the result for all bindings.
        /// </summary>
        public static Brush greyBrush = new SolidColorBrush { Color = (Color)Application.Current.Resources["BrinelixGrey"] };

        public static Brush greenBrush = new SolidColorBrush { Color = (Color)Application.Current.Resources["BrinelixGreen"] };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
            {
                var progress = (int)value;
                // The parameter must be a boxed int; a string parameter such as "5" fails this
                // test and throws.
                if (parameter is int)
                {
                    var max = (int)parameter;
                    // Example: progress 3 with parameter 3 gives green; progress 2 gives grey.
                    if (progress >= max)
                    {
                        return greenBrush;
                    }
                    else
                    {
                        return greyBrush;
                    }
                }
                else
                {
                    throw new ArgumentException($"Parameter {nameof(parameter)} must be of type {typeof(int)}", nameof(parameter));
                }
            }
            else
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(int)}", nameof(value));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
