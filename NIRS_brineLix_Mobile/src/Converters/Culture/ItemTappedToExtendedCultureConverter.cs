/*
 * Takes the tapped item out of ItemTappedEventArgs and returns it unchanged, typed as a Culture.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Culture
{
    public class ItemTappedToExtendedCultureConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Null or any other argument type throws ArgumentException.
            if (!(value is ItemTappedEventArgs tappedEventArgs))
            {
                throw new ArgumentException($"Parameter {nameof(value)} must be of type {typeof(ItemTappedEventArgs)}", nameof(value));
            }

            // Any other item type, including null, throws; the message names Item, while the
            // parameter name given is value.
            if (!(tappedEventArgs.Item is NIRS_brineLix_App.Models.Culture.Culture item))
            {
                throw new ArgumentException($"Parameter {nameof(tappedEventArgs.Item)} must be of type {typeof(NIRS_brineLix_App.Models.Culture.Culture)}", nameof(value));
            }

            return item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
