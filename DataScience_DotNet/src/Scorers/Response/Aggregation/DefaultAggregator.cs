/*
 * Merges every response in a map into one ScoringResponse whose result list is the concatenation
 * of all their result lists, in the dictionary's enumeration order of its values.
 */
using DataScience_DotNet.Processors;
using System.Collections.Generic;

namespace DataScience_DotNet.Scorers.Response.Aggregation
{
    public class DefaultAggregator : ResponseAggregator<NoConfig, DefaultAggregator>
    {
        public DefaultAggregator()
        {
            _Config = new NoConfig();
        }
        
        public DefaultAggregator(NoConfig config) : base(config) { }

        public override ScoringResponse Aggregate(Dictionary<string, ScoringResponse> responses)
        {
            var resultList = new List<ScoringResult>();
            foreach (var response in responses.Values)
            {
                // Null responses and responses with a null result list are skipped, so they add
                // nothing instead of throwing.
                if (response != null &&
                    response.ScoringResultList != null)
                    resultList.AddRange(response.ScoringResultList);
            }

            return new()
            {
                ScoringResultList = resultList
            };
        }
    }
}
