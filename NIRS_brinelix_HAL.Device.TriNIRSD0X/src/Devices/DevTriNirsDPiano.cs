using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Device.TriNIRSD0X;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    ///     Class to communicate with the Piano devices.
    ///     Piano devices are characterized by active displays showing the measurement result.
    /// </summary>
    public class DevTriNirsDPiano : DevTriNirsD01, IDisplayResult
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <returns></returns>
        public DevTriNirsDPiano()
        {
            _minimumFirmWareSupportedVersion = new Version(1, 0, 2);
            _spectrometerType = DeviceTypes.SYS_IR_R_P;
            _minimumFirmWareVersionFeatureOtaFWUpdate = new Version(0, 8, 1);
            // This is a two-part version, so Build is -1 and it compares lower than 0.8.0.
            _minimumBootLoaderVersionFeatureOtaFWUpdate = new Version(0, 8);
            // With this false, GetCalibrationProcess returns the three-step extended list until
            // the flag is set.
            FastCalibration = false;
            AutoReconnect = true;
            Logger.Instance.LogDebug("DevTriNirsDPiano Intialized");
        }

        /// <summary>
        ///     Sends display result to device
        /// </summary>
        /// <param name="result">true means positive, false negative</param>
        /// <returns></returns>
        public async Task DisplayResult(bool result)
        {
            // true sends "xmr 1" and false sends "xmr 0".
            if (result)
                await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteDisplayResultPositive);
            else
                await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteDisplayResultNegative);
        }

        /// <summary>
        ///     Implementation of GetCalibrationProcess-method, which has to return a List with
        /// <para>1. Instruction for Calibration Background (skipped in fast calibration)</para>
        /// <para>2. Instruction for Calibration Reference </para>
        /// <para>3. Instruction for GatherUpCalibrationMeasurements</para>
        /// </summary>
        /// <returns></returns>
        public override CalibrationProcess GetCalibrationProcess()
        {
            List<CalibrationStep> calibrationSteps;
            // The flag is read on every call, so a change applies to the next process built. Fast
            // mode drops the background step.
            if (FastCalibration)
                calibrationSteps = new List<CalibrationStep>
                {
                    new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I1101_Reflectance_Reference_Piano, false,
                        "ReflectanceReferencePiano"),
                    new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I3000_Generic_WaitData, true)
                };
            else
                calibrationSteps = new List<CalibrationStep>
                {
                    new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I1001_Reflection_Background_Piano,
                        false, "ReflectanceBackgroundPiano"),
                    new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I1101_Reflectance_Reference_Piano, false,
                        "ReflectanceReferencePiano"),
                    new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I3000_Generic_WaitData, true)
                };

            // The name is chosen from the same flag as the step list, so the two always agree.
            return new CalibrationProcess(
                FastCalibration ? "FastCalibrationTriNIRSD01" : "ExtendedCalibrationTriNIRSD01", calibrationSteps);
        }

        /// <summary>
        ///     method is used in measurement and triggers the display to show a "failed measurement"
        /// </summary>
        /// <returns></returns>
        protected override async Task HandleFailedMeasurement()
        {
            // A failed measurement shows the negative result. Any exception from the send
            // propagates to the caller.
            await DisplayResult(false);
        }

        /// <summary>
        ///     RequestAndHandleStatusMessageAfterMeasurement for devices with displays
        /// </summary>
        /// <returns></returns>
        /// <remarks>after a successfull measurement a positive result is shown on the display</remarks>
        protected override async Task<DeviceStatusTriNirsd> RequestAndHandleStatusMessageAfterMeasurement()
        {
            // Status is read and handled before the positive result is shown. If handling throws,
            // no positive result is displayed.
            var receivedMessage = await SendAndReceiveStringAsync(DeviceCommandsHelper.GetDeviceStatus);
            var status = await HandleStatusMessage(receivedMessage);
            await DisplayResult(true);
            return status;
        }
    }
}
