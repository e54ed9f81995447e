/*
 * Resolves a string resource key against the Resources dictionary of the VisualElement passed as
 * the converter parameter, and returns the object it finds.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Common
{
    public class ResourceKeyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null key returns null before the parameter is checked, so a missing parameter only
            // throws once a key is bound.
            if (value == null)
            {
                return null;
            }

            if (!(value is string resourceKey))
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(string)}", nameof(value));
            }

            if (!(parameter is VisualElement visualElement))
            {
                throw new ArgumentException($"Parameter {nameof(parameter)} must be of type {typeof(VisualElement)}", nameof(parameter));
            }

            // An unknown key gives null instead of an exception, so the target property receives
            // null.
            if (!visualElement.Resources.TryGetValue(resourceKey, out object resourcesValue))
            {
                return null;
            }

            return resourcesValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
