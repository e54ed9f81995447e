/*
 * Turns a BackendStage into a short label string: dev yields "dev", both qsys and qual yield
 * "qual", and every other stage yields null.
 */
using System;
using System.Globalization;
using NIRS_brineLix_App.Models.Backend;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Backend
{
    public class BackendStageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BackendStage backendStage;

            // Null or any value that is not a BackendStage throws ArgumentException before the
            // switch is reached.
            if (value is BackendStage)
            {
                backendStage = (BackendStage)value;
            }
            else
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(BackendStage)}", nameof(value));
            }

            switch (backendStage)
            {
                case BackendStage.dev:
                    return "dev";
                case BackendStage.qsys:
                case BackendStage.qual:
                    return "qual";
                // Any stage not listed above yields null instead of an exception.
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
