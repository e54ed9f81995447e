/*
 * Predicts from aligned spectra, returning the result type fixed by TPred.
 */
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Interfaces
{
    public interface IAlignedPredictor<TPred> where TPred : IPredictorResult
    {
        TPred Predict(AlignedSpectra spectra);
    }
}
