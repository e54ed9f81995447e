/*
 * Scoring contract that maps requests to responses, singly or in batches, each both synchronously
 * and through Task-based asynchronous calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DataScience_DotNet.Scorers.Interfaces
{
	public interface IScore
	{
		ScoringResponse Score(ScoringRequest scoringRequest);
		IEnumerable<ScoringResponse> Score(IEnumerable<ScoringRequest> scoringRequests);
		Task<ScoringResponse> ScoreAsync(ScoringRequest scoringRequest);
		Task<IEnumerable<ScoringResponse>> ScoreAsync(IEnumerable<ScoringRequest> scoringRequests);
	}
}
