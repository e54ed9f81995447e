/*
 * Reports whether a bound Spectrometer is unknown, as the negation of the known-spectrometer
 * manager's known check.
 */
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_Mobile.ViewModels.Base;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Spectrometer
{
    public class IsUnknownSpectrometerConverter : IValueConverter
    {
        /// <summary>
        /// Resolved once when the type is first used and shared by all instances, so
        /// ViewModelLocator must be able to resolve IKnownSpectrometerManager by then.
        /// </summary>
        private static readonly IKnownSpectrometerManager s_knownSpectrometerManager = ViewModelLocator.Resolve<IKnownSpectrometerManager>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and a view model both count as unknown and yield true, the opposite of the
            // false that the default-spectrometer check returns for them.
            if (value == null)
            {
                return true;
            }

            if (value is ViewModelBase)
            {
                return true;
            }

            if (!(value is NIRS_brineLix_App.Models.Spectrometer.Spectrometer discoveredSpectrometer))
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(NIRS_brineLix_App.Models.Spectrometer.Spectrometer)}", nameof(value));
            }

            // Example: a spectrometer the manager knows gives false, and one it does not know
            // gives true.
            return !s_knownSpectrometerManager.IsKnownSpectrometer(discoveredSpectrometer);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
