/*
 * Reduces a predictor result with many prediction rows to one aggregated score and label, using
 * the median of each column.
 */
using System.Linq;


using MathNet.Numerics.LinearAlgebra;
using MessagePack;

using DataScience_DotNet.Models;
using DataScience_DotNet.Helper;

using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Processors.Aggregation
{
    public class MedianPredictions : Aggregator<NoConfig,MedianPredictions>
    {
        /// <summary>
        /// The parameterless constructor supplies a NoConfig so _Config is never left null.
        /// </summary>
        public MedianPredictions(): base(){_Config = new NoConfig();}

        public MedianPredictions(NoConfig config): base(config){}

        public override IAggregatedResult Aggregate(IPredictorResult result)
        {
            // This overwrites result.Predictions in place, so the caller's result object keeps the
            // one-row median matrix afterwards. Example: rows [1,5], [3,2] and [2,9] become the
            // single row [2,5].
            result.Predictions = Matrix<double>.Build.DenseOfRowVectors(
                new [] { 
                    result.Predictions.ColumnWiseMedian()
                });
            
            // After the collapse only one row exists, so element 0 of the scores and labels comes
            // from the median row.
            return new AggregatedResult {
                Prediction = result.PredictScores().ToList()[0],
                Label = result.Label().ToList()[0]
            };
        }
    }
}
