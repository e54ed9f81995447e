/*
 * Builds a scoring response and supplies the default outlier description and type strings.
 */
using DataScience_DotNet.Scorers;

namespace DataScience_DotNet.Processors.Interfaces
{
    public interface ICanCreateOutlierResponse
    {
        ScoringResponse CreateScoringResponse();

        string GetDefaultOutlierDescription();

        string GetDefaultOutlierType();
    }
}
