/*
 * Picks a text color from a BatteryStatus: orange when the empty warning is set or the level is
 * below 40, and green otherwise. Both colors are read from application resources on each call.
 */
using NIRS_brineLix_App.Models.Spectrometer.Status;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Spectrometer
{
    public class BatteryLevelTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null status returns null rather than throwing.
            if (value == null)
            {
                return null;
            }

            if (!(value is BatteryStatus batteryStatus))
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(BatteryStatus)}", nameof(value));
            }

            // The warning flag takes precedence, so a set warning shows orange even at a level of
            // 90.
            if (batteryStatus.BatteryEmptyWarning)
            {
                return (Color) Application.Current.Resources["BrinelixOrange"];
            }
            else
            {
                return GetCorrespondingBatteryLevelTextColor(batteryStatus.BatteryLevel);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private object GetCorrespondingBatteryLevelTextColor(float battery)
        {
            // Only levels strictly below 40 are orange: 39.9 gives orange and 40 gives green.
            if (battery < 40)
            {
                return (Color) Application.Current.Resources["BrinelixOrange"];// Orange
            }
            else
            {
                return (Color) Application.Current.Resources["BrinelixGreen"];// Green
            }
        }
    }
}
