/*
 * Hands the result of a finished measurement to event handlers; the result is stored as given,
 * with no null check.
 */
using NIRS_brineLix_App.Models.Measurement;

namespace NIRS_brineLix_App.UX.Events.Measurement
{
    public class MeasurementFinishedEventArgs : System.EventArgs
    {
        public MeasurementFinishedEventArgs(MeasurementResult measurementResult)
        {
            MeasurementResult = measurementResult;
        }

        public MeasurementResult MeasurementResult { get; }
    }
}
