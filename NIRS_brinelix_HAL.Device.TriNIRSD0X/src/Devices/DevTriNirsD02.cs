/*
 * Drives the calibration sequence for one device type, reusing the base class's transport and
 * measurement methods. GetCalibrationProcess lists three steps, and CallCalibrationStepAsync runs
 * each step by its id. It maps the first two ids to the open-port and reference measurements
 * below, and only the third returns data. After each successful step the button is put back into
 * passive mode.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Base.Models.Errors;
using NIRS_brinelix_HAL.Device.TriNIRSD0X;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    ///     Class implementing an interface to the triNIRSD02 Hardware
    /// </summary>
    public class DevTriNirsD02 : DevTriNirsD01
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <returns></returns>
        public DevTriNirsD02()
        {
            // Base constructor runs first, so these assignments override what it set.
            // GetCalibrationProcess here ignores this flag and always returns the same three
            // steps.
            FastCalibration = false;

            _spectrometerType = DeviceTypes.triNIRSD02;
            Logger.Instance.LogInfo("DevTriNirsD02 Intialized");
        }

        /// <summary>
        ///     Implementation of GetCalibrationProcess-method, which has to return a List with the calibration steps
        /// </summary>
        /// <returns></returns>
        public override CalibrationProcess GetCalibrationProcess()
        {
            // Order matters, because the dispatcher returns data only for the last step. The two
            // measurement steps leave the returned tuple as nulls.
            var calibrationSteps = new List<CalibrationStep>
            {
                new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I1000_Reflection_Background_Default, false),
                new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I1100_Reflectance_Reference_Default, false),
                new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I3000_Generic_WaitData, true)
            };

            return new CalibrationProcess("CalibrationTriNIRSD02", calibrationSteps);
        }

        /// <summary>
        ///     Method is performing Calibration Instructions for
        ///     currently connected Devices
        /// </summary>
        /// <param name="calibrationStep">Calibration Step that is performed</param>
        /// <returns>Calibration Data of Step</returns>
        protected override async Task<(CalibrationData, HalError)> CallCalibrationStepAsync(
            CalibrationStep.CalibrationInstructionIds calibrationStep)
        {
            // Starts as (null, null) and stays so unless the wait-data step replaces it.
            var calibrationDataTuple = ((CalibrationData) null, (HalError) null);

            try
            {
                switch (calibrationStep)
                {
                    case CalibrationStep.CalibrationInstructionIds.I1000_Reflection_Background_Default:
                        await PerformOpenPortMeasurementAsync();
                        break;
                    case CalibrationStep.CalibrationInstructionIds.I1100_Reflectance_Reference_Default:
                        await PerformReferenceMeasurementAsync();
                        break;
                    case CalibrationStep.CalibrationInstructionIds.I3000_Generic_WaitData:
                        calibrationDataTuple = await GatherCalibrationMeasurementsAsync();
                        break;
                    default:
                        Logger.Instance.LogWarning(
                            $"{calibrationStep} was sent to a DevTriNirsd02-Class Object");
                        // Any id outside the three listed steps ends the step with an exception,
                        // before the passive-mode command is sent.
                        throw new CalibrationException(calibrationStep, "WrongCalibrationStep");
                }
            }
            catch (CommunicationException communicationException)
            {
                // Communication and response-mismatch failures are rethrown as calibration errors
                // that ask for a forced shutdown. The passive-mode command after the try is then
                // skipped.
                throw new CalibrationException(communicationException, calibrationStep,
                    "CalibrationCommunicationException",
                    ErrorHandlingInstructions.ForceShutdown);
            }
            catch (ResponseMismatchException responseMismatchException)
            {
                throw new CalibrationException(responseMismatchException, calibrationStep,
                    "CalibrationResponseMismatch",
                    ErrorHandlingInstructions.ForceShutdown);
            }

            // Runs only when the step finished without throwing. The device reply is discarded.
            await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonModePassive);
            return calibrationDataTuple;
        }

        /// <summary>
        ///     Method is performing Open Port Measurements
        /// </summary>
        /// <returns></returns>
        protected override async Task PerformOpenPortMeasurementAsync()
        {
            // Sets the open-port type to manual before the measurement commands that follow. Each
            // command awaits its reply before the next one is sent.
            await SendAndReceiveStringAsync(DeviceCommandsHelper.SetCalibrationOpenPortMeasurementTypeManual);
            // The skim command is sent four times in a row, then the dark calibration starts.
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteStartSkimming);
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteStartSkimming);
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteStartSkimming);
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteStartSkimming);
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteStartCalibrationDark);
            // The dark-resistance spectra are read between the unlock and lock commands. The
            // result goes into an inherited field that this class does not read itself.
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteUnlock);
            _darkResistanceMeasurement = await RequestAndReadSpectraAsync(CalibrationMeasurementType.DarkResistance);
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteLock);
        }

        /// <summary>
        ///     Performs Reference Measurements
        /// </summary>
        /// <returns></returns>
        protected override async Task PerformReferenceMeasurementAsync()
        {
            // Only starts the reference calibration on the device. No spectra are read here, and
            // the data comes later from the wait-data step.
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteStartCalibrationReference);
        }
    }
}
