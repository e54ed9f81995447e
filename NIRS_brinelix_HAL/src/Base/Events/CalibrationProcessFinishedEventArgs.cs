using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Base.Models.Errors;
using System;

namespace NIRS_brinelix_HAL.Base.Events

{
    /// <summary>
    /// Data for the CalibrationProcessFinished event
    /// </summary>
    public class CalibrationProcessFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="calibrationData">the calibration informations</param>
        /// <param name="halCalibrationError">the error status</param>
        public CalibrationProcessFinishedEventArgs(CalibrationData calibrationData, HalError halCalibrationError)
        {
            // CalibrationSuccessfullyFinished reads through CalibrationData only, so a null
            // calibrationData makes that property throw, and the stored error is never consulted
            // by it.
            CalibrationData = calibrationData;
            CalibrationError = halCalibrationError;
        }

        /// <summary>
        /// Clibration informations
        /// </summary>
        public CalibrationData CalibrationData { get; }

        /// <summary>
        /// Returns the status of the response
        /// </summary>
        public HalError CalibrationError { get; }

        /// <summary>
        /// Returns true is Calibration is successful
        /// </summary>
        public bool CalibrationSuccessfullyFinished{ get { return CalibrationData.CalibrationHealthStatus.CalibrationSuccessful; } }
    }
}
