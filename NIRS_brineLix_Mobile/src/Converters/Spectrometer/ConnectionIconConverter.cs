/*
 * Returns the green link icon name when the value is a ConnectedSpectrometer, and the grey one
 * otherwise.
 */
using NIRS_brineLix_App.Models.Spectrometer;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Spectrometer
{
    public class ConnectionIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and every other type fall into the grey case, so Convert never throws.
            if (!(value is ConnectedSpectrometer))
            {
                return "link_grey.png";
            }
            return "link_green.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
