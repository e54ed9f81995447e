using System.Globalization;
using NIRS_brineLix_App.Models.DisplayTemplate.Comparators;
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;

namespace NIRS_brineLix_App.Models.DisplayTemplate.Comparison
{
    /// <summary>
    /// A style condition's test: a result value (invariant text) against a fixed value of the
    /// same data type. Text that does not parse as the type never matches.
    /// </summary>
    public class Comparison<T> : IComparison
    {
        private readonly IDataType<T> _dataType;
        private readonly IComparator<T> _comparator;
        private readonly T _comparativeValue;

        public Comparison(IDataType<T> dataType, IComparator<T> comparator, T comparativeValue)
        {
            _dataType = Preconditions.ThrowIfNull(dataType, nameof(dataType));
            _comparator = Preconditions.ThrowIfNull(comparator, nameof(comparator));
            _comparativeValue = comparativeValue;
        }

        public bool Compare(string value)
        {
            return _dataType.TryParse(value, CultureInfo.InvariantCulture, out T parsedValue)
                && _comparator.Compare(parsedValue, _comparativeValue);
        }
    }
}
