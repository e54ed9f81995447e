/*
 * Converts hardware-layer results into app models: device info and connection types for the
 * connection classes above, plus calibration processes, steps and results, measurements, device
 * status, initialization results, error-handling instructions and log attachments. Calibration
 * conversion nests: a finished step response becomes calibration data, and each item in that data
 * wraps a measurement result with a local timestamp. The enum mappings are switches that throw
 * ArgumentException on values without a case. That exception reaches callers such as the
 * ConnectionTypeSupport constructor and the ConnectionManager device events, which use
 * ConvertToConnectionType and ConvertToHardwareInfo. Every public method that takes an object
 * rejects null through Preconditions, except the log attachment mapping.
 */
using System;
using System.Linq;

using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Time;

using HAL_CalibrationData = NIRS_brinelix_HAL.Base.Models.CalibrationData;
using HAL_CalibrationDataItem = NIRS_brinelix_HAL.Base.Models.CalibrationMeasurement;
using HAL_CalibrationProcess = NIRS_brinelix_HAL.Base.CalibrationProcess;
using HAL_CalibrationStepResponse = NIRS_brinelix_HAL.Base.CalibrationStepResponse;
using HAL_CalibrationStep = NIRS_brinelix_HAL.Base.CalibrationStep;
using HAL_DeviceInfo = NIRS_brinelix_HAL.Base.Models.DeviceInfo;
using HAL_DeviceInitializationResponse = NIRS_brinelix_HAL.Base.Models.DeviceInitializationResponse;
using HAL_DeviceStatus = NIRS_brinelix_HAL.Base.Models.DeviceStatus;
using HAL_Measurement = NIRS_brinelix_HAL.Base.Models.Measurement;
using HAL_ErrorAttachment = NIRS_brinelix_HAL.Base.Logging.ErrorAttachement;
using HAL_TextErrorAttachment = NIRS_brinelix_HAL.Base.Logging.TextErrorAttachement;
using HAL_BinaryErrorAttachment = NIRS_brinelix_HAL.Base.Logging.BinaryErrorAttachement;
using HAL_ConnectionType = NIRS_brinelix_HAL.Base.ConnectionType;
using HAL_ErrorHandlingInstructions = NIRS_brinelix_HAL.Base.Models.Errors.ErrorHandlingInstructions;

namespace NIRS_brineLix_App.Adapter.HAL.Conversion
{
    /// <summary>
    /// Maps hardware-layer models to the app's models. It holds no state, so one instance can be
    /// shared by callers.
    /// </summary>
    internal class HalToAppConverter : IHalToAppConverter
    {
        /// <summary>
        /// Builds the item list eagerly with ToList, so a bad item throws here and not later when
        /// the list is read.
        /// </summary>
        public CalibrationData ConvertToCalibrationData(HAL_CalibrationData result)
        {
            Preconditions.ThrowIfNull(result, nameof(result));

            // The first HealthStatus argument is the negation of CalibrationSuccessful, so a
            // successful calibration passes false and a failed one passes true.
            return new CalibrationData(
                result.CalibrationMeasurementList.Select(
                    calibrationMeasurement => ConvertToCalibrationDataItem(calibrationMeasurement)).ToList(),
                new HealthStatus(!result.CalibrationHealthStatus.CalibrationSuccessful,
                    result.CalibrationHealthStatus.HealthStatus));
        }

        public CalibrationDataItem ConvertToCalibrationDataItem(HAL_CalibrationDataItem calibrationMeasurement)
        {
            Preconditions.ThrowIfNull(calibrationMeasurement, nameof(calibrationMeasurement));

            // The measurement type enum is passed on as its ToString name, not as a number.
            return new CalibrationDataItem
                (ConvertToCalibrationMeasurementResult(calibrationMeasurement.Measurement),
                calibrationMeasurement.CalibrationMeasurementType.ToString());
        }

        public CalibrationMeasurementResult ConvertToCalibrationMeasurementResult(HAL_Measurement measurement)
        {
            Preconditions.ThrowIfNull(measurement, nameof(measurement));

            // Unlike ConvertToMeasurementResult, this turns the raw long timestamp into a local
            // DateTimeOffset.
            return new CalibrationMeasurementResult(
                LocalDateTimeOffset(measurement.Timestamp),
                measurement.DeviceId,
                measurement.Encrypted,
                measurement.EncodedData);
        }

        /// <summary>
        /// The long value is treated as a seconds-based timestamp and converted to the local time
        /// zone.
        /// </summary>
        private static DateTimeOffset LocalDateTimeOffset(long timestamp)
        {
            return new SecondsTimestampConverter(timestamp).ToLocalDateTimeOffset();
        }

        public CalibrationProcess ConvertToCalibrationProcess(HAL_CalibrationProcess calibrationProcess)
        {
            Preconditions.ThrowIfNull(calibrationProcess, nameof(calibrationProcess));

            // The steps are copied into an array once so that each index gives a stable 1-based
            // step number.
            var calibrationSteps = calibrationProcess.CalibrationsSteps.ToArray();

            // Steps are queued in hardware order, so the first dequeued step is step 1. For three
            // hardware steps the numbers are 1, 2 and 3.
            var remainingSteps = new System.Collections.Generic.Queue<CalibrationStep>();
            for (var index = 0; index < calibrationSteps.Length; index++)
            {
                remainingSteps.Enqueue(ConvertToCalibrationStep(calibrationSteps[index], index + 1));
            }

            // The hardware calibration identifier is passed on unchanged with the queue of
            // converted steps.
            return new CalibrationProcess(calibrationProcess.CalibrationIdentifier, remainingSteps);
        }

        /// <summary>
        /// The caller supplies the step number. ConvertToCalibrationProcess passes the position
        /// plus one, so the first step is 1.
        /// </summary>
        public CalibrationStep ConvertToCalibrationStep(HAL_CalibrationStep calibrationStep, int stepNumber)
        {
            Preconditions.ThrowIfNull(calibrationStep, nameof(calibrationStep));
            // Step numbers start at 1. Zero or a negative number throws.
            Preconditions.ThrowIfIntIsNonPositive(stepNumber, nameof(stepNumber));

            // The instruction id enum becomes its int value. A message that is empty or only
            // whitespace becomes null. The last argument is the negation of Automatic, so an
            // automatic step passes false.
            return new CalibrationStep((int)calibrationStep.CalibrationInstructionId, stepNumber,
                calibrationStep.InstructionTitle,
                string.IsNullOrWhiteSpace(calibrationStep.InstructionMessage) ? null : calibrationStep.InstructionMessage,
                GetImageIdentifier(calibrationStep),
                !calibrationStep.Automatic);
        }
        /// <summary>
        /// Resolves the image for a step. An explicit id wins, the generic wait step falls back to
        /// a fixed image, and any other step gets null.
        /// </summary>
        private static string GetImageIdentifier(HAL_CalibrationStep calibrationStep)
        {
            var imageId = calibrationStep.ImageId;
            // Both null and the string "0" mean the step has no image.
            if (imageId != null && imageId != "0")
            {
                // The id is passed to ImageSources.Get as it is; only null and the exact string
                // "0" skip this lookup.
                return Resources.ImageSources.Get(imageId);
            }

            // Only reached when there is no explicit image id, so an explicit id on a wait step
            // still wins.
            if (calibrationStep.CalibrationInstructionId == HAL_CalibrationStep.CalibrationInstructionIds.I3000_Generic_WaitData)
            {
                return Resources.ImageSources.GenericWaitData;
            }

            return null;
        }

        public CalibrationStepResult ConvertToCalibrationStepResult(HAL_CalibrationStepResponse response)
        {
            Preconditions.ThrowIfNull(response, nameof(response));

            // An unfinished step carries no calibration data, so that data is only converted once
            // the calibration has finished.
            if (!response.CalibrationFinished)
            {
                // An unfinished response never reads CalibrationData, so that data may be absent
                // until the calibration finishes.
                return CalibrationStepResult.UnfinishedCalibration();
            }

            // A finished response with null CalibrationData throws through the null check in
            // ConvertToCalibrationData.
            return CalibrationStepResult.FinishedCalibration(ConvertToCalibrationData(response.CalibrationData));
        }

        public ConnectionType ConvertToConnectionType(HAL_ConnectionType connectionType)
        {
            // Maps by member, not by numeric value, so the two enums can number their members
            // differently.
            switch (connectionType)
            {
                case HAL_ConnectionType.BLE: return ConnectionType.BLE;
                case HAL_ConnectionType.CDC: return ConnectionType.CDC;
                case HAL_ConnectionType.USB: return ConnectionType.USB;
                // The hardware NONE member maps to the app's None member.
                case HAL_ConnectionType.NONE: return ConnectionType.None;
                // Any hardware value without a case here throws. A new hardware member needs a
                // matching case.
                default: throw new ArgumentException($"{connectionType} is not a member of enum {nameof(HAL_ConnectionType)}", nameof(connectionType));
            }
        }

        public ErrorHandlingInstruction ConvertToErrorHandlingInstruction(HAL_ErrorHandlingInstructions instruction)
        {
            // Eleven hardware instructions map onto five app values; several map to the same app
            // value.
            switch (instruction)
            {
                case HAL_ErrorHandlingInstructions.None: return ErrorHandlingInstruction.None;
                case HAL_ErrorHandlingInstructions.WaitForDeviceReady: return ErrorHandlingInstruction.WaitForDeviceReady;
                // The hardware and app members have different names here, but this mapping is
                // one-to-one.
                case HAL_ErrorHandlingInstructions.RetryUser: return ErrorHandlingInstruction.RetryManually;
                case HAL_ErrorHandlingInstructions.Retry: return ErrorHandlingInstruction.RetryAutomatically;
                case HAL_ErrorHandlingInstructions.CancelActionAndShowMessage: return ErrorHandlingInstruction.CancelAndShowMessage;
                // The HAL's further instructions end the action: the app shows the message (none for NoErrorMessage).
                case HAL_ErrorHandlingInstructions.NoErrorMessage: return ErrorHandlingInstruction.None;
                // These five cases map to the same app value, so the app cannot tell closing,
                // forced shutdown, recalibration and reconnection apart.
                case HAL_ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart:
                case HAL_ErrorHandlingInstructions.CloseConnection:
                case HAL_ErrorHandlingInstructions.ForceShutdown:
                case HAL_ErrorHandlingInstructions.Recalibrate:
                case HAL_ErrorHandlingInstructions.Reconnect: return ErrorHandlingInstruction.CancelAndShowMessage;
                // Like the connection type switch, a hardware value without a case throws instead
                // of getting a default.
                default: throw new ArgumentException($"{instruction} is not a member of enum {nameof(HAL_ErrorHandlingInstructions)}", nameof(instruction));
            }
        }

        public HardwareInfo ConvertToHardwareInfo(HAL_DeviceInfo deviceInfo)
        {
            Preconditions.ThrowIfNull(deviceInfo, nameof(deviceInfo));

            // The connection type goes through the throwing switch, so an unmapped type fails the
            // whole conversion. Device type contributes only its Name.
            return new HardwareInfo(
                deviceInfo.DeviceId,
                deviceInfo.DeviceName,
                deviceInfo.DeviceType.Name,
                deviceInfo.FirmwareVersion,
                ConvertToConnectionType(deviceInfo.ConnectionType),
                deviceInfo.DeviceAddress,
                deviceInfo.HasBattery,
                deviceInfo.HasReceivedSignalStrengthIndicator);
        }

        public HardwareStatus ConvertToHardwareStatus(HAL_DeviceStatus deviceStatus)
        {
            Preconditions.ThrowIfNull(deviceStatus, nameof(deviceStatus));

            // Returns the extended status that wraps the whole hardware status object, typed as
            // the base HardwareStatus.
            return new Hardware.ExtendedHardwareStatus(deviceStatus);
        }

        public InitializationResult ConvertToInitializationResult(HAL_DeviceInitializationResponse response)
        {
            Preconditions.ThrowIfNull(response, nameof(response));

            // Passes the Success and UpdateRequired flags unchanged and in that order.
            return new InitializationResult(response.Success, response.UpdateRequired);
        }

        /// <summary>
        /// There is no null check here. A null attachment, or an unknown attachment subtype,
        /// returns null instead of throwing.
        /// </summary>
        public LogAttachment ConvertToLogAttachment(HAL_ErrorAttachment errorAttachment)
        {

            // Type patterns are tried in order. Null matches neither pattern, so it reaches the
            // default branch.
            switch (errorAttachment)
            {
                case HAL_TextErrorAttachment textErrorAttachment:
                    return new TextLogAttachment(textErrorAttachment.Text, textErrorAttachment.FileName);
                case HAL_BinaryErrorAttachment binaryErrorAttachment:
                    // Only binary attachments carry a content type. Text attachments pass their
                    // text and file name.
                    return new BinaryLogAttachment(binaryErrorAttachment.Data, binaryErrorAttachment.FileName, binaryErrorAttachment.ContentType);
                default:
                    return null;
            }
        }
        public MeasurementResult ConvertToMeasurementResult(HAL_Measurement measurement)
        {
            Preconditions.ThrowIfNull(measurement, nameof(measurement));

            // The timestamp is passed on as the raw hardware value, without the local time
            // conversion used for calibration measurements.
            return new MeasurementResult(
                measurement.Timestamp,
                measurement.DeviceId,
                measurement.Encrypted,
                measurement.EncodedData);
        }
    }
}
