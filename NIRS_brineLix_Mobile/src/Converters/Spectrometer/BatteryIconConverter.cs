/*
 * Maps a BatteryStatus binding value to the file name of one of five battery icons, chosen by
 * comparing the charge level with thresholds from Settings. Convert passes null through and
 * rejects other value types with ArgumentException. When the empty-warning flag is set it returns
 * the empty orange icon at once. Otherwise GetCorrespondingBatteryIcon checks the level against
 * the thresholds in ascending order. ConvertBack throws NotImplementedException.
 */
using System;
using System.Globalization;
using NIRS_brineLix_App.Models.Spectrometer.Status;
using NIRS_brineLix_App.UX.Constants;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Spectrometer
{
    public class BatteryIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null)
            {
                return null;
            }

            if (!(value is BatteryStatus batteryStatus))
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(BatteryStatus)}", nameof(value));
            }

            // The warning flag takes precedence over the level, so a status flagged as empty shows
            // the zero-quarter icon even when BatteryLevel is high.
            if (!batteryStatus.BatteryEmptyWarning)
            {
                return GetCorrespondingBatteryIcon(batteryStatus.BatteryLevel);
            }

            return "battery_zero_quarter_charge_orange.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The checks run from the lowest threshold to the highest and the first match wins, so the
        /// bands only make sense if the Settings thresholds ascend. A level exactly equal to a
        /// threshold falls into the next band: a level equal to BatteryHalfFullUpperThreshold fails
        /// the third check and gets the three-quarter icon.
        /// </summary>
        private string GetCorrespondingBatteryIcon(float battery)
        {
            if (battery < Settings.BatteryEmptyUpperThreshold)
            {
                return "battery_zero_quarter_charge_orange.png";
            }

            if (battery < Settings.BatteryOneQuarterFullUpperThreshold)
            {
                return "battery_one_quarter_charge_orange.png";
            }

            if (battery < Settings.BatteryHalfFullUpperThreshold)
            {
                return "battery_two_quarter_charge_green.png";
            }

            if (battery < Settings.BatteryThreeQuartersFullUpperValue)
            {
                return "battery_three_quarter_charge_green.png";
            }

            return "battery_four_quarter_charge_green.png";
        }
    }
}
