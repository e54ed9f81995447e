using System;
using static NIRS_brinelix_HAL.Base.CalibrationStep;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// Define calibration routines
    /// </summary>
    public interface ICalibration
    {
        /// <summary>
        /// Calibration process requires the user to enter a measurement target
        /// </summary>
        event EventHandler CalibrationRequested;

        /// <summary>
        /// Returns the calibration process of the device.
        /// </summary>
        /// <returns></returns>
        Base.CalibrationProcess GetCalibrationProcess();

        /// <summary>
        /// SD0H and SD0x manual calibration steps without dark measurement 
        /// </summary>
        /// <param name="calibrationStep">Calibration step</param>
        void ProceedCalibrationStep(CalibrationInstructionIds calibrationStep);

        /// <summary>
        /// SD1 and D3M manual calibration procedure
        /// </summary>
        /// <param name="calibrationStep">Calibration step</param>
        void ProceedCalibrationStep(Int32 calibrationStep);
    }
}
