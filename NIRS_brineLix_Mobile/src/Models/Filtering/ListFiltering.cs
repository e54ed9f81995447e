/*
 * Keeps a copied list of items and starts delayed filtering passes over it. Each StartFiltering
 * call creates a fresh ListFilteringOperation and starts it without awaiting it. It then returns
 * the operation so that the caller can cancel it or read its Status, for example to drop a search
 * that a newer keystroke has replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NIRS_brineLix_App;

namespace NIRS_brineLix_Mobile.Models.Filtering
{
    public class ListFiltering<T>
    {
        public ListFiltering(IEnumerable<T> items)
        {
            Preconditions.ThrowIfNull(items, nameof(items));

            // ToList copies the items, so later changes to the source sequence do not affect
            // filtering.
            Items = items.ToList();
        }

        public List<T> Items { get; }

        public ListFilteringOperation<T> StartFiltering(Func<T, bool> predicate, Action<List<T>> onCompleted, TimeSpan delay)
        {
            Preconditions.ThrowIfNull(predicate, nameof(predicate));
            Preconditions.ThrowIfNull(onCompleted, nameof(onCompleted));
            Preconditions.ThrowIfTimeSpanIsNegative(delay, nameof(delay));

            ListFilteringOperation<T> filteringOperation = new ListFilteringOperation<T>();
            filteringOperation.Start(Items, predicate, onCompleted, delay);

            return filteringOperation;
        }
    }
}
