/*
 * Reports a failure to parse a raw predefined metadata template. The caller chooses the error
 * identifier and names the template by Identity, which Populate writes into the given log
 * properties.
 */
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.Metadata
{
    public class RawPredefinedMetadataTemplateParsingException : ErrorException, ILogPropertiesPopulator
    {
        public RawPredefinedMetadataTemplateParsingException(ErrorIdentifier errorIdentifier, string identity)
            : this(errorIdentifier, identity, null)
        {
        }

        public RawPredefinedMetadataTemplateParsingException(ErrorIdentifier errorIdentifier, string identity, System.Exception innerException)
            : base(errorIdentifier, innerException)
        {
            Identity = identity;
        }

        public string Identity { get; }

        /// <summary>
        /// Virtual, so a derived exception can override it to log more than the identity.
        /// </summary>
        public virtual void Populate(LogProperties logProperties)
        {
            logProperties.AddIdentity(Identity);
        }
    }
}
