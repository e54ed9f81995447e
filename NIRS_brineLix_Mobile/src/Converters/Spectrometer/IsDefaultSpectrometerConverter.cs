/*
 * Reports whether a bound Spectrometer is the default one by asking the known-spectrometer manager
 * on each call.
 */
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_Mobile.ViewModels.Base;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Spectrometer
{
    public class IsDefaultSpectrometerConverter : IValueConverter
    {
        /// <summary>
        /// Resolved once when the type is first used and shared by all instances, so
        /// ViewModelLocator must be able to resolve IKnownSpectrometerManager by then.
        /// </summary>
        private static readonly IKnownSpectrometerManager s_knownSpectrometerManager = ViewModelLocator.Resolve<IKnownSpectrometerManager>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            // A view model passed as the value yields false, as null does, instead of throwing.
            if (value is ViewModelBase)
            {
                return false;
            }

            // Any other value that is not a Spectrometer throws ArgumentException.
            if (!(value is NIRS_brineLix_App.Models.Spectrometer.Spectrometer discoveredSpectrometer))
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(NIRS_brineLix_App.Models.Spectrometer.Spectrometer)}", nameof(value));
            }

            return s_knownSpectrometerManager.IsDefaultSpectrometer(discoveredSpectrometer);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
