/*
 * An enumerable set of predefined metadata items that reports whether all of them are valid and
 * converts them to plain MetadataItems.
 */
using System.Collections.Generic;
using NIRS_brineLix_App.Models.Metadata;

namespace NIRS_brineLix_App.UX.Models.Metadata.Predefined
{
    public interface IPredefinedMetadataItems : IEnumerable<IPredefinedMetadataItem>
    {
        bool AreAllValid { get; }

        IEnumerable<MetadataItem> ToMetadataItems();
    }
}
