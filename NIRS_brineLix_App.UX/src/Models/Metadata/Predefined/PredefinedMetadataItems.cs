/*
 * Wraps a fixed set of predefined metadata items, works out once whether all of them are valid,
 * and converts them into metadata items, leaving out those that produce none.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Metadata.Predefined;

namespace NIRS_brineLix_App.UX.Models.Metadata.Predefined
{
    public class PredefinedMetadataItems : IPredefinedMetadataItems
    {
        private readonly IPredefinedMetadataItem[] _predefinedMetadataItems;

        public PredefinedMetadataItems(IEnumerable<IPredefinedMetadataItem> predefinedMetadataItems)
        {
            Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(predefinedMetadataItems,
                nameof(predefinedMetadataItems));

            // ToArray copies the sequence, so later changes to the caller's collection affect
            // neither enumeration nor AreAllValid.
            _predefinedMetadataItems = predefinedMetadataItems.ToArray();
            // Computed once at construction. An empty sequence gives true, because All returns
            // true when there are no elements.
            AreAllValid = _predefinedMetadataItems.All(item => item.Validity.IsValid());
        }
        
        public bool AreAllValid { get; }
        
        public IEnumerable<MetadataItem> ToMetadataItems()
        {
            // An invalid item throws from ToMetadataItem, so callers can check AreAllValid first.
            // Null results are filtered out by WhereNotNull.
            return _predefinedMetadataItems.Select(item => item.ToMetadataItem()).WhereNotNull();
        }

        public IEnumerator<IPredefinedMetadataItem> GetEnumerator()
        {
            return ((IEnumerable<IPredefinedMetadataItem>)_predefinedMetadataItems).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _predefinedMetadataItems.GetEnumerator();
        }
    }
}
