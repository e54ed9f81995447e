/*
 * Turns predefined metadata items into input items for editing. Items whose metadata is read-only
 * are dropped, and each remaining item is paired with its current value, in source order.
 */
using System.Linq;
using NIRS_brineLix_App;
using NIRS_brineLix_App.UX.Models.Metadata.Predefined;
using NIRS_brineLix_Mobile.Models.Metadata;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class IPredefinedMetadataItemsExtensions
    {
        public static PredefinedMetadataInputItems ToInputItems(this IPredefinedMetadataItems @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            return new PredefinedMetadataInputItems(@this.Where(item => !item.PredefinedMetadata.IsReadOnly)
                                                         .Select(item => PredefinedMetadataInputItem.Create(item.PredefinedMetadata, item.Value)));
        }
    }
}
