/*
 * Predicts from a FeatureMatrix, returning the IPredictorResult type chosen by TPred.
 */
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Interfaces
{
    public interface IFeatureMatrixPredictor<TPred> where TPred : IPredictorResult
    {
        TPred Predict(FeatureMatrix featureMatrix);
    }
}
