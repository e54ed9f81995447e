using System.Collections.Generic;

namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    /// <summary>
    /// The metadata fields a use case asks for, in display order.
    /// </summary>
    public interface IPredefinedMetadataTemplate : IEnumerable<IPredefinedMetadata>
    {
    }
}
