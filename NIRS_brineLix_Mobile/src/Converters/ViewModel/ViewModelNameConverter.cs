/*
 * Builds a fully qualified view model type name from a page name string. The string has its
 * whitespace removed and gets a "ViewModel" suffix unless it already ends with one. The result is
 * then prefixed with the namespace of ViewModelBase with ".Base" removed. ConvertBack throws
 * NotImplementedException.
 */
using System;
using System.Globalization;
using System.Reflection;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_Mobile.ViewModels.Base;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.ViewModel
{
    public class ViewModelNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null)
            {
                return null;
            }

            if (!(value is string pageName))
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(string)}", nameof(value));
            }

            var viewModelName = pageName.RemoveWhitespace();
            // Example: "DeviceSettings" becomes "DeviceSettingsViewModel", while "HomeViewModel"
            // is left unchanged.
            viewModelName = viewModelName.EndsWith("ViewModel") ? viewModelName : $"{viewModelName}ViewModel";
            
            // Replace removes every occurrence of ".Base" in the namespace, not just a trailing
            // one, before the name is appended after a dot.
            return $"{typeof(ViewModelBase).GetTypeInfo().Namespace.Replace(".Base", "")}.{viewModelName}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
