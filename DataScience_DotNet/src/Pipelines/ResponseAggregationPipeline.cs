/*
 * Merges a dictionary of named scoring responses into one response. A ResponseAggregationStep
 * passes the dictionary through its transformers in order, each receiving the previous output,
 * then reduces the result with its aggregator. ResponseAggregationPipeline runs every step on the
 * same input and joins their result lists.
 */
using System.Linq;
using System.Collections.Generic;

using MathNet.Numerics.LinearAlgebra;
using MessagePack;

using DataScience_DotNet.Helper;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers;
using DataScience_DotNet.Scorers.Interfaces;

namespace DataScience_DotNet.Pipelines
{
    [MessagePackObject(true)]
    public class ResponseAggregationStep: IAggregateResponses
    {
        public List<IResponseMapTransformer<IProcessorConfig>> Transformers {get; set;}
        public IResponseAggregator<IProcessorConfig> Aggregator {get; set;}
        public ScoringResponse Aggregate(Dictionary<string, ScoringResponse> responses)
        {
            // Only the local variable is reassigned, so each transformer's output dictionary
            // becomes the next one's input.
            foreach(var transformer in Transformers)
            {
                responses = transformer.Transform(responses);
            }
            return Aggregator.Aggregate(responses);
        }
    } 
    

    [MessagePackObject(true)]
    public class ResponseAggregationPipeline: IAggregateResponses
    {
        public List<ResponseAggregationStep> Aggregators {get; set;}
        public ScoringResponse Aggregate(Dictionary<string, ScoringResponse> responses)
        {
            List<ScoringResult> resultList = new List<ScoringResult>();

            foreach(var aggregator in Aggregators)
            {
                // Every step is called with the same dictionary passed to this method, not with
                // another step's output.
                var scoreResponse = aggregator.Aggregate(responses);
                // A null response or a null result list from a step adds nothing. It does not
                // abort the merge.
                if(scoreResponse != null && scoreResponse.ScoringResultList != null)
                {
                    resultList.AddRange(scoreResponse.ScoringResultList);
                }
            }

            return new ScoringResponse 
            {
                ScoringResultList = resultList
            };
        }
    }
}
