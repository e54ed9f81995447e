/*
 * Signals that the Cts scorer manifest is missing, always under APP5203 and without an inner
 * exception.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Scorer
{
    public class CtsScorerManifestMissingException : ErrorException
    {
        public CtsScorerManifestMissingException() : base(ErrorIdentifier.APP5203_Scorer_CtsScorerManifest_Missing)
        {
        }
    }
}
