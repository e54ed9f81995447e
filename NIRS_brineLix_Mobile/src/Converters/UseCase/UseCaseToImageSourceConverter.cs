/*
 * Turns a UseCase binding value into an ImageSource loaded from the picture file path that a
 * shared use-case manager reports for it. Null passes through, other value types raise
 * ArgumentException, and ConvertBack throws NotImplementedException.
 */
using System;
using System.Globalization;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_Mobile.ViewModels.Base;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.UseCase
{
    public class UseCaseToImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Resolved once through ViewModelLocator when the class is first used, so IUseCaseManager
        /// must already be registered before any binding reaches this converter.
        /// </summary>
        private static readonly IUseCaseManager s_useCaseManager = ViewModelLocator.Resolve<IUseCaseManager>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null)
            {
                return null;
            }

            if (!(value is NIRS_brineLix_App.Models.UseCase.UseCase useCase))
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(NIRS_brineLix_App.Models.UseCase.UseCase)}", nameof(value));
            }

            // A null path from the manager is replaced by an empty string, so FromFile always
            // receives a string rather than null.
            return ImageSource.FromFile(s_useCaseManager.GetPictureFilePath(useCase)?.ToString() ?? "");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
