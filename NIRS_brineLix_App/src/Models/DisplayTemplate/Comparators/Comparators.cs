using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;

namespace NIRS_brineLix_App.Models.DisplayTemplate.Comparators
{
    /// <summary>
    /// Base of the comparators: orders the two values with the data type and judges the order.
    /// </summary>
    public abstract class Comparator<T> : IComparator<T>
    {
        private readonly IDataType<T> _dataType;

        protected Comparator(IDataType<T> dataType)
        {
            _dataType = Preconditions.ThrowIfNull(dataType, nameof(dataType));
        }

        public bool Compare(T x, T y) => Accepts(_dataType.Compare(x, y));

        protected abstract bool Accepts(int order);
    }

    public class EqualToComparator<T> : Comparator<T>
    {
        public EqualToComparator(IDataType<T> dataType) : base(dataType) { }

        protected override bool Accepts(int order) => order == 0;
    }

    public class NotEqualToComparator<T> : Comparator<T>
    {
        public NotEqualToComparator(IDataType<T> dataType) : base(dataType) { }

        protected override bool Accepts(int order) => order != 0;
    }

    public class GreaterThanComparator<T> : Comparator<T>
    {
        public GreaterThanComparator(IDataType<T> dataType) : base(dataType) { }

        protected override bool Accepts(int order) => order > 0;
    }

    public class GreaterOrEqualComparator<T> : Comparator<T>
    {
        public GreaterOrEqualComparator(IDataType<T> dataType) : base(dataType) { }

        protected override bool Accepts(int order) => order >= 0;
    }

    public class LessThanComparator<T> : Comparator<T>
    {
        public LessThanComparator(IDataType<T> dataType) : base(dataType) { }

        protected override bool Accepts(int order) => order < 0;
    }

    public class LessOrEqualComparator<T> : Comparator<T>
    {
        public LessOrEqualComparator(IDataType<T> dataType) : base(dataType) { }

        protected override bool Accepts(int order) => order <= 0;
    }
}
