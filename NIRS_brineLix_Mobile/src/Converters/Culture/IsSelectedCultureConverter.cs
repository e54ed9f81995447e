/*
 * Reports whether a bound ReducedCulture is the culture service's current app culture, and gives a
 * bool for the view.
 */
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Services.Culture;
using NIRS_brineLix_Mobile.ViewModels.Base;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Culture
{
    public class IsSelectedCultureConverter : IValueConverter
    {
        /// <summary>
        /// Resolved once when the type is first used and shared by all instances, so
        /// ViewModelLocator must be able to resolve ICultureService by then.
        /// </summary>
        private static readonly ICultureService s_cultureService = ViewModelLocator.Resolve<ICultureService>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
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

            if (!(value is ReducedCulture reducedCulture))
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(ReducedCulture)}", nameof(value));
            }

            // CurrentAppCulture is read on each call and compared with ReducedCulture's ==
            // operator.
            return reducedCulture == s_cultureService.CurrentAppCulture;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
