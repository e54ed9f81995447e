using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.Measurement;
using HalCalibrationData = NIRS_brinelix_HAL.Base.Models.CalibrationData;
using AppCalibrationData = NIRS_brineLix_App.Models.Calibration.CalibrationData;
using AppMeasurementResult = NIRS_brineLix_App.Models.Measurement.MeasurementResult;
using HalMeasurementResult = NIRS_brinelix_HAL.Base.Models.Measurement;

namespace NIRS_brineLix_App.Adapter.HAL.Conversion
{
    /// <summary>
    /// Interface to define all methods to convert the HAL layer models into the App's models.
    /// </summary>
    interface IHalToAppConverter
    {
        /// <summary>
        /// Most important method converting a measurement result from the HAL into a measurement result for the app.
        /// </summary>
        /// <param name="measurement">Measurement result from the HAL</param>
        /// <returns>Measurement result for the app</returns>
        AppMeasurementResult ConvertToMeasurementResult(HalMeasurementResult measurement);


        /// <summary>
        /// Converts device status from the HAL into the app's device status.
        /// </summary>
        /// <param name="deviceStatus">Device status from HAL layer</param>
        /// <returns>Device status for the app</returns>
        HardwareStatus ConvertToHardwareStatus(NIRS_brinelix_HAL.Base.Models.DeviceStatus deviceStatus);

        /// <summary>
        /// Converts device information from the HAL layer into the app's hardware info.
        /// </summary>
        /// <param name="deviceInfo">Device info from HAL layer</param>
        HardwareInfo ConvertToHardwareInfo(NIRS_brinelix_HAL.Base.Models.DeviceInfo deviceInfo);

        /// <summary>
        /// Converts a calibration process from the HAL into the app's calibration process model.
        /// </summary>
        CalibrationProcess ConvertToCalibrationProcess(NIRS_brinelix_HAL.Base.CalibrationProcess calibrationProcess);

        /// <summary>
        /// Converts one HAL calibration step; the step number is passed in separately because the
        /// HAL step itself is not given one here.
        /// </summary>
        CalibrationStep ConvertToCalibrationStep(NIRS_brinelix_HAL.Base.CalibrationStep calibrationStep, int stepNumber);

        /// <summary>
        /// Converts a HAL measurement taken during calibration, using the same HAL measurement type
        /// as a regular measurement result.
        /// </summary>
        CalibrationMeasurementResult ConvertToCalibrationMeasurementResult(HalMeasurementResult measurement);

        /// <summary>
        /// Converts the HAL's response to a finished calibration step into the app's step result.
        /// </summary>
        CalibrationStepResult ConvertToCalibrationStepResult(NIRS_brinelix_HAL.Base.CalibrationStepResponse response);

        /// <summary>
        /// Converts a single HAL calibration measurement into one calibration data item for the
        /// app.
        /// </summary>
        CalibrationDataItem ConvertToCalibrationDataItem(NIRS_brinelix_HAL.Base.Models.CalibrationMeasurement calibrationMeasurement);

        /// <summary>
        /// Both sides name this type CalibrationData, so the aliases keep the HAL and app versions
        /// apart.
        /// </summary>
        AppCalibrationData ConvertToCalibrationData(HalCalibrationData result);

        /// <summary>
        /// Maps the HAL's error handling instructions onto the app's instruction model.
        /// </summary>
        ErrorHandlingInstruction ConvertToErrorHandlingInstruction(NIRS_brinelix_HAL.Base.Models.Errors.ErrorHandlingInstructions instruction);

        /// <summary>
        /// Maps the HAL connection type onto the app's own connection type.
        /// </summary>
        ConnectionType ConvertToConnectionType(NIRS_brinelix_HAL.Base.ConnectionType connectionType);

        /// <summary>
        /// Converts the HAL's device initialization response into the app's initialization result.
        /// </summary>
        InitializationResult ConvertToInitializationResult(NIRS_brinelix_HAL.Base.Models.DeviceInitializationResponse response);

        /// <summary>
        /// Converts a HAL error attachment into an app log attachment.
        /// </summary>
        LogAttachment ConvertToLogAttachment(NIRS_brinelix_HAL.Base.Logging.ErrorAttachement errorAttachment);
    }
}
