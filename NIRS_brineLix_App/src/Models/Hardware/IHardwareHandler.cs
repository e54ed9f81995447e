/*
 * Drives a connected spectrometer. Initialization, settings changes, firmware upload, calibration
 * steps and measurement are awaited calls. Button presses, errors, disconnection, calibration
 * requests and firmware update progress arrive as events. Status and settings are observable
 * states whose current value can also be read directly.
 */
using System;
using System.Threading.Tasks;

using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Events.Hardware;
using NIRS_brineLix_App.Events.Firmware;

namespace NIRS_brineLix_App.Models.Hardware
{
    public interface IHardwareHandler : IDisposable
    {
        HardwareInfo HardwareInfo { get; }

        event EventHandler ButtonPressed;

        event EventHandler<HardwareErrorEventArgs> ErrorReceived;

        event EventHandler Disconnected;

        event EventHandler CalibrationRequested;

        event EventHandler<FirmwareUpdateProceededEventArgs> FirmwareUpdateProceeded;

        HardwareCapabilities HardwareCapabilities { get; }

        /// <summary>
        /// Subscribers are told of changes, and Value gives the latest status without subscribing.
        /// </summary>
        IObservableState<HardwareStatus> HardwareStatus { get; }

        IObservableState<HardwareSettings> HardwareSettings { get; }

        Task<InitializationResult> InitializeDevice();

        Task RequestSettingsChange(HardwareSettingsChangeRequest changeRequest);

        Task UpdateFirmwareAsync(byte[] firmware);

        CalibrationProcess GetCalibrationProcess();

        Task<CalibrationStepResult> PerformCalibrationStep(int calibrationStepId);

        Task<MeasurementResult> PerformMeasurement();
    }
}
