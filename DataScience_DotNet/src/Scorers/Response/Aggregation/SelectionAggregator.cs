/*
 * Merges only the responses whose keys are named in the config's Selection list into one
 * ScoringResponse, concatenating their result lists in Selection order. The config validates that
 * Selection is set, and compares equal to another config only when both lists hold the same keys
 * in the same order.
 */
using DataScience_DotNet.Processors;
using MessagePack;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataScience_DotNet.Scorers.Response.Aggregation
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SelectionAggregatorConfig : ProcessorConfig
    {
        public List<string> Selection;

        public override void Validate()
        {
            if (Selection == null) throw new ArgumentNullException("Selection cannot be null.");
        }

        public bool Equals(SelectionAggregatorConfig other)
        {
            if (other == null) return false;
            return Selection.SequenceEqual(other.Selection);
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            return other is SelectionAggregatorConfig selectionConfig &&
                   Equals(selectionConfig);
        }
    }

    public class SelectionAggregator : ResponseAggregator<SelectionAggregatorConfig, SelectionAggregator>
    {
        public SelectionAggregator() { }
        public SelectionAggregator(SelectionAggregatorConfig config) : base(config) { }

        public override ScoringResponse Aggregate(Dictionary<string, ScoringResponse> responses)
        {
            var resultList = new List<ScoringResult>();
            // A key listed twice adds that response's results twice, and a key absent from the map
            // is skipped; for Selection ["b", "a"], the results of b come before those of a.
            foreach (var key in Config.Selection)
            {
                if (responses.ContainsKey(key))
                {
                    var response = responses[key];
                    if (response != null &&
                        response.ScoringResultList != null)
                        resultList.AddRange(response.ScoringResultList);
                }
            }

            return new()
            {
                ScoringResultList = resultList
            };
        }
    }
}
