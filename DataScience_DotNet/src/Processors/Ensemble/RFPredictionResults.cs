/*
 * Holds a probability score matrix together with the integer class labels it belongs to, both
 * fixed in the constructor.
 */
using MathNet.Numerics.LinearAlgebra;
using System.Collections.Generic;

namespace DataScience_DotNet.Processors.Ensemble
{
    internal class RFPredictionResults
    {
        public Matrix<double> ProbScores { get; }
        public List<int> Classes { get; }

        public RFPredictionResults(Matrix<double> probScores, List<int> classes)
        {
            ProbScores = probScores;
            Classes = classes;
        }
    }
}
