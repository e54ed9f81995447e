/*
 * Reports predefined metadata that is missing or invalid, choosing the error identifier from the
 * MetadataValidity value and keeping that value for handlers.
 */
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Metadata.Predefined;

namespace NIRS_brineLix_App.Exceptions.Metadata
{
    public class PredefinedMetadataNotValidException : ErrorException
    {
        public PredefinedMetadataNotValidException(MetadataValidity metadataValidity)
            : base(ErrorIdentifierFor(metadataValidity))
        {
            MetadataValidity = metadataValidity;
        }

        public MetadataValidity MetadataValidity { get; }

        /// <summary>
        /// This is static because it runs inside the base-constructor call, before the instance
        /// exists. Missing gives APP7103, Invalid gives APP7104, and any other value gives the
        /// general APP7100.
        /// </summary>
        private static ErrorIdentifier ErrorIdentifierFor(MetadataValidity metadataValidity)
        {
            return metadataValidity switch
            {
                MetadataValidity.Missing => ErrorIdentifier.APP7103_PredefinedMetadata_Missing,
                MetadataValidity.Invalid => ErrorIdentifier.APP7104_PredefinedMetadata_Invalid,
                _ => ErrorIdentifier.APP7100_PredefinedMetadata
            };
        }
    }
}
