/*
 * Mutable pair of a string label and a double prediction.
 */
namespace DataScience_DotNet.Processors.Interfaces
{
    public interface IAggregatedResult
    {
        string Label { get; set; }
        double Prediction { get; set; }
    }
}
