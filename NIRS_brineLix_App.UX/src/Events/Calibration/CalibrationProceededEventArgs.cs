/*
 * Event data naming the calibration step that has been reached, fixed at construction and
 * read-only for handlers.
 */
using NIRS_brineLix_App.Models.Calibration;

namespace NIRS_brineLix_App.UX.Events.Calibration
{
    public class CalibrationProceededEventArgs : System.EventArgs
    {
        public CalibrationProceededEventArgs(CalibrationStep calibrationStep)
        {
            CalibrationStep = calibrationStep;
        }
        
        public CalibrationStep CalibrationStep { get; }
    }
}
