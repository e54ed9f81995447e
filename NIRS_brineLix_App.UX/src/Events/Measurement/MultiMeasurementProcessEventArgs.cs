/*
 * Event data exposing the multi-measurement process an event concerns; the value is stored
 * unchecked and is read-only afterwards.
 */
using NIRS_brineLix_App.UX.Models.Measurement;

namespace NIRS_brineLix_App.UX.Events.Measurement
{
    public class MultiMeasurementProcessEventArgs : System.EventArgs
    {
        public MultiMeasurementProcessEventArgs(MultiMeasurementProcess multiMeasurementProcess)
        {
            MultiMeasurementProcess = multiMeasurementProcess;
        }
        
        public MultiMeasurementProcess MultiMeasurementProcess { get; }
    }
}
