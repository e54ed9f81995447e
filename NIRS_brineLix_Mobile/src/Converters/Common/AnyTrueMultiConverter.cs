using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Common
{
    /// <summary>
    ///     Takes bool-arrays and returns <c>true</c> if
    ///     at least one of the given values is <c>true</c>. Value or target types that are not bool-arrays will end up
    ///     returning <c>false</c>.
    ///     Convert back will be any array with <c>false</c> for all target types if value is <c>false</c>.
    /// </summary>
    public class AnyTrueMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// An empty array returns false.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || !targetType.IsAssignableFrom(typeof(bool)))
            {
                return false;
            }

            foreach (object value in values)
            {
                // A non-bool seen before any true gives false. Elements after the first true are
                // never examined.
                if (!(value is bool boolValue))
                {
                    return false;
                }

                if (boolValue)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only false can be pushed back, because "none true" forces every source to false. True
        /// gives null, since it does not say which source is true.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (!(value is bool boolValue) || targetTypes.Any(t => !t.IsAssignableFrom(typeof(bool))))
            {
                return null;
            }

            if (!boolValue)
            {
                return targetTypes.Select(t => (object)false).ToArray();
            }

            return null;
        }
    }
}
