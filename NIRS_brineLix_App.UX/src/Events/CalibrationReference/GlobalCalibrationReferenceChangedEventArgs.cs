/*
 * Event data carrying the identifier of the calibration reference that now applies globally,
 * stored as a plain string without checks.
 */
using System;

namespace NIRS_brineLix_App.UX.Events.CalibrationReference
{
    public class GlobalCalibrationReferenceChangedEventArgs : EventArgs
    {
        public GlobalCalibrationReferenceChangedEventArgs(string calibrationReferenceIdentifier)
        {
            CalibrationReferenceIdentifier = calibrationReferenceIdentifier;
        }

        public string CalibrationReferenceIdentifier { get; }
    }
}
