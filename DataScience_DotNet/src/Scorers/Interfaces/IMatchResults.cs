using System.Collections.Generic;

namespace DataScience_DotNet.Scorers.Interfaces
{
    /// <summary>
    /// Matches a single result.
    /// </summary>
    public interface IMatchResults : IMatch<ScoringResult>
    {
    }

    /// <summary>
    /// Matches a whole response.
    /// </summary>
    public interface IMatchResponses : IMatch<ScoringResponse>
    {
    }

    /// <summary>
    /// Matches the name-keyed map of sub-scorer responses.
    /// </summary>
    public interface IMatchResponseMaps : IMatch<Dictionary<string, ScoringResponse>>
    {
    }
}
