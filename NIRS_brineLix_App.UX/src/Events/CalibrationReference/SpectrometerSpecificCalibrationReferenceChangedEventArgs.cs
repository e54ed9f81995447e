/*
 * Event data for a calibration reference change tied to one spectrometer, pairing the reference
 * identifier with that spectrometer. The spectrometer type is written with its full name because
 * the simple name Spectrometer would otherwise resolve to a namespace.
 */
using System;
using NIRS_brineLix_App.Models.Spectrometer;

namespace NIRS_brineLix_App.UX.Events.CalibrationReference
{
    public class SpectrometerSpecificCalibrationReferenceChangedEventArgs : EventArgs
    {
        public SpectrometerSpecificCalibrationReferenceChangedEventArgs(
            string calibrationReferenceIdentifier,
            NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer
        )
        {
            Spectrometer = spectrometer;
            CalibrationReferenceIdentifier = calibrationReferenceIdentifier;
        }

        public string CalibrationReferenceIdentifier { get; }
        public NIRS_brineLix_App.Models.Spectrometer.Spectrometer Spectrometer { get; }
    }
}
