/*
 * Signals that the raw predefined metadata template is missing, always under
 * APP7151_PredefinedMetadata_RawTemplate_Missing with no inner exception.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Metadata
{
    public class RawPredefinedMetadataTemplateMissingException : ErrorException
    {
        public RawPredefinedMetadataTemplateMissingException()
            : base(ErrorIdentifier.APP7151_PredefinedMetadata_RawTemplate_Missing)
        {
        }
    }
}
