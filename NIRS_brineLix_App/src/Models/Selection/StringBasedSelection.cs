/*
 * Maps each item to a display string made once at construction, and turns a chosen string back
 * into its item. GetResultFor first asks the overridable IsCanceled check, then searches the
 * labels. A cancel or an unmatched string both give a result without an item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NIRS_brineLix_App.Extensions;

namespace NIRS_brineLix_App.Models.Selection
{
    public class StringBasedSelection<T> where T : class
    {
        public StringBasedSelection(Func<T, string> stringGenerator, params T[] items)
        {
            Preconditions.ThrowIfNull(stringGenerator, nameof(stringGenerator));
            Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(items, nameof(items));

            Dictionary<T, string> itemsToStringMapping = new Dictionary<T, string>();
            items.ForEach(possibility =>
            {
                // Dictionary.Add throws on a repeated item by the item's own equality, so items
                // must be distinct; repeated labels are allowed.
                itemsToStringMapping.Add(possibility, stringGenerator(possibility));
            });
            
            Items = new ReadOnlyDictionary<T, string>(itemsToStringMapping);
        }


        public ReadOnlyDictionary<T, string> Items { get; }

        public SelectionResult<T> GetResultFor(string selection)
        {
            return new SelectionResult<T>(IsCanceled(selection)
                ? null
                : Items.FirstOrDefault(keyValuePair => keyValuePair.Value == selection).Key
            );
        }

        protected virtual bool IsCanceled(string selection)
        {
            return selection == null;
        }
    }
}
