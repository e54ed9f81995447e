using System.Collections.Generic;

namespace NIRS_brinelix_HAL.Base.HalExtensions
{
    /// <summary>
    /// Extension methods for Hal
    /// </summary>
    public static class HalExtensions
    {
        /// <summary>
        /// Given a list and a number of element, returns the last element of the list
        /// </summary>
        /// <example>
        /// <code>
        /// List<int> aList = new List<int>{1,2,3,4,5};
        /// IList<int> iList = aList.TakeLast(3);
        /// </code>
        /// <code>iList contains {3,4,5}</code>
        /// </example>
        /// <param name="list">a list</param>
        /// <param name="count">number of element to take</param>
        /// <typeparam name="T">the type of the list element</typeparam>
        public static IList<T> TakeLast<T>(this IList<T> list, int count)
        {
            // The capacity argument makes a negative count throw ArgumentOutOfRangeException, so
            // count must not be negative.
            IList<T> newList = new List<T>(count);
            int start = list.Count - count;
            // Clamping makes a count larger than the list return the whole list, e.g. 5 items with
            // count 8 give start -3, clamped to 0.
            start = start < 0 ? 0 : start;

            // Take the last N from the array
            for (int i = start; i <= list.Count - 1; i++)
            {
                newList.Add(list[i]);
            }
            return newList;
        }


        /// <summary>
        /// Given a list and a number of element, returns the First element of the list
        /// </summary>
        /// <example>
        /// <code>
        /// List<int> aList = new List<int>{1,2,3,4,5};
        /// IList<int> iList = aList.TakeFirst(3);
        /// </code>
        /// <code>iList contains {1,2,3}</code>
        /// </example>
        /// <param name="list">a list</param>
        /// <param name="count">number of element to take</param>
        /// <typeparam name="T">the type of the list element</typeparam>
        public static IList<T> TakeFirst<T>(this IList<T> list, int count)
        {
            // A negative count throws here; the loop below stops at the shorter of count and the
            // list length.
            IList<T> newList = new List<T>(count);

            // Take the first N from the array
            for (int i = 0; i <= list.Count - 1 && i < count; i++)
            {
                newList.Add(list[i]);
            }
            return newList;
        }

        public static List<T> TakeLastOrAll<T>(this List<T> @this, int count)
        {
            int start = @this.Count < count ? 0 : @this.Count - count;
            // With 5 items, count 3 gives start 2 and length 3, while count 8 gives start 0 and
            // length 5; a negative count reaches GetRange and throws.
            int length = @this.Count > count ? count : @this.Count;
            // GetRange returns a new list, so changing the result leaves the source list
            // untouched.
            return @this.GetRange(start, length);
        }

        public static string JoinLastOrAll<T>(this List<T> @this, int count, string separator)
        {
            // Elements are joined through their ToString, and null elements become empty strings.
            return string.Join(separator, @this.TakeLastOrAll(count));
        }
    }
}
