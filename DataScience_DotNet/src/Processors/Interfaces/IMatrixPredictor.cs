/*
 * Predicts from a MathNet double matrix into the IPredictorResult type chosen by TPred.
 */
using MathNet.Numerics.LinearAlgebra;

namespace DataScience_DotNet.Processors.Interfaces
{
    public interface IMatrixPredictor<TPred> where TPred : IPredictorResult
    {
        TPred Predict(Matrix<double> featureMatrix);
    }
}
