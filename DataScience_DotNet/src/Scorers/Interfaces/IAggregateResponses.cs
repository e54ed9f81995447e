/*
 * Contract for combining string-keyed scoring responses into one response.
 */
using System.Collections.Generic;

namespace DataScience_DotNet.Scorers.Interfaces
{
	public interface IAggregateResponses
	{
		ScoringResponse Aggregate(Dictionary<string, ScoringResponse> responses);
	}
}
