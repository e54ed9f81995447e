/*
 * Builds display content from a scoring; the type is qualified because Scoring alone names its
 * namespace.
 */
using NIRS_brineLix_App.Models.Scoring;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay
{
    public interface IResultDisplayContentProvider
    {
        ResultDisplayContent CreateResultDisplayContent(
            Scoring.Scoring scoring
        );
    }
}
