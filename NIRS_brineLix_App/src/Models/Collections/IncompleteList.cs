using System.Collections.Generic;

namespace NIRS_brineLix_App.Models.Collections
{
    /// <summary>
    /// The loaded part of a larger set: Count is what was loaded, TotalCount the size of the whole set.
    /// </summary>
    public class IncompleteList<T> : List<T>
    {
        public IncompleteList()
        {
        }

        public IncompleteList(IEnumerable<T> items, int totalCount)
            : base(items)
        {
            TotalCount = totalCount;
        }

        public int TotalCount { get; set; }
    }
}
