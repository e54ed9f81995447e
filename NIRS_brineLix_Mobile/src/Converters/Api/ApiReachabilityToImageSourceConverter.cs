/*
 * Maps an ApiReachability value to the name of a cloud image file for display, in one direction
 * only; ConvertBack throws for any input.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using NIRS_brineLix_App.UX.Models.Api;

namespace NIRS_brineLix_Mobile.Converters.Api
{
    public class ApiReachabilityToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ApiReachability reachabilityValue;

            // The type test also fails for null, so a missing value throws ArgumentException
            // rather than reaching the switch.
            if (value is ApiReachability)
            {
                reachabilityValue = (ApiReachability)value;
            }
            else
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(ApiReachability)}", nameof(value));
            }

            switch (reachabilityValue)
            {
                case ApiReachability.NoNetwork:
                    return "cloud_crossed_out_grey.png";
                case ApiReachability.NoConnection:
                    return "cloud_grey.png";
                case ApiReachability.NotAuthenticated:
                    return "cloud_orange.png";
                case ApiReachability.Reachable:
                    return "cloud_green.png";
                // An enum value outside the four handled cases, such as a number cast to
                // ApiReachability, throws InvalidOperationException instead of returning an image.
                default:
                    throw new InvalidOperationException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
