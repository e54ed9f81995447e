/*
 * Reads each prediction row as one score per class, picks the column with the highest score as the
 * predicted index, and maps that index to a class name taken from Targets or, when Targets is
 * null, generated from column positions.
 */
using DataScience_DotNet.Processors.Interfaces;
using MathNet.Numerics.LinearAlgebra;
using System.Collections.Generic;
using System.Linq;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// The predictor result that can be used for multiclass classification
    /// </summary>
    public class MulticlassClassifierResult : PredictorResult, IClassifierResult
    {
        /// <summary>
        /// Get the classes used in the prediction.
        /// </summary>
        /// <returns></returns>
        private List<string> GetClasses()
        {
            // When Targets is set that same list is returned and not added to; otherwise a new
            // list "0", "1", ... up to ColumnCount-1 is built, e.g. "0","1","2" for three columns.
            var Classes = Targets == null ? new List<string>() : Targets;

            if (Targets == null)
            {
                for (int i = 0; i < Predictions.ColumnCount; i++)
                {
                    Classes.Add(i.ToString());
                }
            }

            return Classes;
        }

        /// <inheritdoc />
        public override IEnumerable<double> Predict() => Predictions.EnumerateRows().Select(row => (double)row.MaximumIndex());

        /// <inheritdoc />
        public override IEnumerable<double> PredictScores() => Predict().Select((j, i) => Predictions[i,(int)j]);

        /// <inheritdoc />
        public override IEnumerable<string> Label() => Classify();

        /// <inheritdoc />
        public IEnumerable<string> Classify()
        {
            var Classes = GetClasses();
            // Classes is built on each call and indexed by the argmax column, so a Targets list
            // shorter than the column count can throw.
            return Predict().Select(index => Classes[(int)index]);
        }
    }
}
