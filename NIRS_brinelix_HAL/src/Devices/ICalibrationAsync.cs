using System;
using System.Threading.Tasks;
using NIRS_brinelix_HAL.Base;
using static NIRS_brinelix_HAL.Base.CalibrationStep;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// Define calibration routines
    /// </summary>
    public interface ICalibrationAsync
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
        Task<CalibrationStepResponse> ProceedCalibrationStepAsync(CalibrationInstructionIds calibrationStep);

        /// <summary>
        /// SD1 and D3M manual calibration procedure
        /// </summary>
        /// <param name="calibrationStep">Calibration step</param>
        Task<CalibrationStepResponse> ProceedCalibrationStepAsync(int calibrationStep);
    }
}
