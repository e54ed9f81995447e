/*
 * Predicts from a spectrum bundle, returning the result type fixed by TPred.
 */
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Interfaces
{
    public interface IBundlePredictor<TPred> where TPred : IPredictorResult
    {
        TPred Predict(SpectrumBundle spectra);
    }
}
