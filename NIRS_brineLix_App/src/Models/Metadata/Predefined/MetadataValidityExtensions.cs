/*
 * Shorthand check on MetadataValidity that returns true only for the Valid member and false for
 * every other value.
 */
using System;

namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    #region Extension methods

    #region MetadataValidity

    public static class MetadataValidityExtensions
    {
        public static Boolean IsValid(this MetadataValidity @this)
        {
            return @this == MetadataValidity.Valid;
        }
    }
    #endregion
    #endregion
}
