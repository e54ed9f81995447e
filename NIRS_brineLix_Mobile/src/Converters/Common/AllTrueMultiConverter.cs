using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Converters.Common
{
    /// <summary>
    ///     Takes bool-arrays and returns <c>true</c> if all given
    ///     values are <c>true</c>. Value or target types that are not bool-arrays will end up returning <c>false</c>.
    ///     Convert back will be any array with <c>true</c> for all target types if value is <c>true</c>.
    /// </summary>
    public class AllTrueMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// An empty array returns true, because no value fails.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || !targetType.IsAssignableFrom(typeof(bool)))
            {
                return false;
            }

            foreach (object value in values)
            {
                // Null or any non-bool element makes the whole result false, even when every other
                // value is true.
                if (!(value is bool boolValue))
                {
                    return false;
                }

                if (!boolValue)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only true can be pushed back, because it forces every source to true. False gives null,
        /// since no single assignment follows from it.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (!(value is bool boolValue) || targetTypes.Any(t => !t.IsAssignableFrom(typeof(bool))))
            {
                return null;
            }

            if (boolValue)
            {
                return targetTypes.Select(t => (object) true).ToArray();
            }

            return null;
        }
    }
}
