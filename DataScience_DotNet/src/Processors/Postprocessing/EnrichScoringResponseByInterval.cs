/*
 * Turns an aggregated result into a scoring response that can be enriched according to the
 * prediction value. The config pairs each interval with an enrichment by position. The first
 * interval that contains the prediction decides whether its extra results are appended to the
 * default result or replace it. With no match, the response holds only the default result built
 * from the label.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers;
using MessagePack;
using System.Collections.Generic;
using System.Linq;

namespace DataScience_DotNet.Processors.Postprocessing
{
    [MessagePackObject(true)]
    public class ScoringResponseEnrichment : System.IEquatable<ScoringResponseEnrichment>
    {
        public ScoringResponse Response { get; init; }
        /// <summary>
        /// Defaults to true, so an enrichment appends to the default result unless this is set
        /// otherwise.
        /// </summary>
        public bool KeepOriginalResponse { get; init; } = true;

        public bool Equals(ScoringResponseEnrichment other) =>
            Response.Equals(other.Response) &&
            KeepOriginalResponse == other.KeepOriginalResponse;
    }

    [MessagePackObject(true)]
    public class EnrichScoringResponseByIntervalConfig : ProcessorConfig
    {
        /// <summary>
        /// Intervals and Enrichments are matched by index. If their lengths differ, Zip ignores the
        /// surplus entries of the longer list.
        /// </summary>
        public List<Interval> Intervals;
        public List<ScoringResponseEnrichment> Enrichments;

        public bool Equals(EnrichScoringResponseByIntervalConfig other)
        {
            if (other == null)
            {
                return false;
            }
            return Intervals.IsEqual(other.Intervals) && Enrichments.IsEqual(other.Enrichments);
        }
        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }
            return other is EnrichScoringResponseByIntervalConfig config && Equals(config);
        }
    }

    public class EnrichScoringResponseByInterval : Postprocessor<EnrichScoringResponseByIntervalConfig, EnrichScoringResponseByInterval>
    {
        public EnrichScoringResponseByInterval() { }
        public EnrichScoringResponseByInterval(EnrichScoringResponseByIntervalConfig config) : base(config) { }

        public override ScoringResponse CreateResponse(IAggregatedResult aggregatedResult, ScoringResultConfig resultConfig)
        {
            ScoringResponse defaultResponse = new()
            {
                ScoringResultList = new()
                {
                    ScoringResult.Create(aggregatedResult.Label, resultConfig)
                }
            };

            // Pairs are checked in list order and the first containing interval wins, so
            // overlapping intervals resolve to the earlier one.
            foreach (var (interval, enrichment) in Config.Intervals.Zip(Config.Enrichments, (i, e) => (i, e)))
            {
                if (interval.Contains(aggregatedResult.Prediction))
                {
                    // When the original is kept, the default list is extended: the default result
                    // comes first and the enrichment results follow it.
                    var listResult = enrichment.KeepOriginalResponse ? defaultResponse.ScoringResultList : new();
                    listResult.AddRange(enrichment.Response.ScoringResultList);
                    return new ScoringResponse { ScoringResultList = listResult };
                }
            }

            return defaultResponse;
        }
    }
}
