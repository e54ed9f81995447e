using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Events.Firmware;
using NIRS_brineLix_App.Events.Hardware;
using NIRS_brineLix_App.Exceptions.Hardware;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer.Status;
using NIRS_brineLix_App.UX.Helpers.Firmware;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using Xunit;

namespace NIRSbrineLix.Tests.UX
{
    public class FirmwareClassificationTests
    {
        /// <summary>
        /// The spectrometer's hardware layer; it may report at initialization that it needs new firmware.
        /// </summary>
        private sealed class Device : IHardwareHandler
        {
            private readonly bool _firmwareUpdateRequired;
            private int _busyInitializations;
            public Device(bool firmwareUpdateRequired, int busyInitializations = 0) =>
                (_firmwareUpdateRequired, _busyInitializations) = (firmwareUpdateRequired, busyInitializations);
            public HardwareInfo HardwareInfo { get; } = new HardwareInfo("D01-0042", "triNIRS", "D01", "1.0", ConnectionType.BLE, "00:11", true, true);
            public event EventHandler ButtonPressed;
            public event EventHandler<HardwareErrorEventArgs> ErrorReceived;
            public event EventHandler Disconnected;
            public event EventHandler CalibrationRequested;
            public event EventHandler<FirmwareUpdateProceededEventArgs> FirmwareUpdateProceeded;
            public HardwareCapabilities HardwareCapabilities { get; } = new HardwareCapabilities(true, true);
            public IObservableState<HardwareStatus> HardwareStatus { get; } = new StateSubject<HardwareStatus>(NIRS_brineLix_App.Models.Hardware.HardwareStatus.Unknown);
            public IObservableState<HardwareSettings> HardwareSettings { get; } = new StateSubject<HardwareSettings>(NIRS_brineLix_App.Models.Hardware.HardwareSettings.Unknown);
            public Task<InitializationResult> InitializeDevice() => _busyInitializations-- > 0
                ? throw new HardwareException(new HardwareError(1, "HAL0001", "busy", ErrorHandlingInstruction.RetryAutomatically))
                : Task.FromResult(new InitializationResult(true, _firmwareUpdateRequired));
            public Task RequestSettingsChange(HardwareSettingsChangeRequest changeRequest) => Task.CompletedTask;
            public Task UpdateFirmwareAsync(byte[] firmware) => Task.CompletedTask;
            public CalibrationProcess GetCalibrationProcess() => throw new NotSupportedException();
            public Task<CalibrationStepResult> PerformCalibrationStep(int calibrationStepId) => throw new NotSupportedException();
            public Task<MeasurementResult> PerformMeasurement() => throw new NotSupportedException();
            public void Dispose() { }
        }

        [Fact]
        public async Task Firmware_updates_are_classified_by_availability_blob_deadline_and_the_devices_own_demand()
        {
            using var app = new UxApp();
            var factory = app.Get<IFirmwareUpdateCheckContinuationFactory>();
            async Task<string> Continuation(bool deviceDemands, bool available, string blob, int mandatoryInDays)
            {
                var device = new Device(deviceDemands);
                var spectrometer = new ConnectedNirSpectrometer(device.HardwareInfo, device.HardwareCapabilities, device);
                await spectrometer.Initialize();
                var info = new FirmwareUpdateInfo(available, DateTimeOffset.Now.AddDays(mandatoryInDays), new FirmwareInfo("2.0", blob));
                return factory.GetContinuationFor(spectrometer, info).GetType().Name;
            }

            Assert.Equal(nameof(NoUpdateContinuation), await Continuation(false, false, "fw-2.0", -1));
            Assert.Equal(nameof(OptionalUpdateContinuation), await Continuation(false, true, "fw-2.0", 1));
            Assert.Equal(nameof(MandatoryUpdateContinuation), await Continuation(false, true, "fw-2.0", -1));
            Assert.Equal("UnavailableMandatoryUpdateContinuation", await Continuation(false, true, null, -1));
            Assert.Equal(nameof(NoUpdateContinuation), await Continuation(false, true, null, 1));
            Assert.Equal(nameof(HardwareRequiredUpdateContinuation), await Continuation(true, true, "fw-2.0", 1));
            Assert.Equal("HardwareMissingUpdateContinuation", await Continuation(true, false, null, 1));
        }

        [Fact]
        public async Task Initialization_the_device_asks_to_retry_is_retried_until_it_succeeds()
        {
            var device = new Device(false, busyInitializations: 1);
            var spectrometer = new ConnectedNirSpectrometer(device.HardwareInfo, device.HardwareCapabilities, device);

            await new SpectrometerConnector(null, null).InitializeSpectrometer(spectrometer);

            Assert.Equal(SpectrometerStatus.NotCalibrated, spectrometer.Status.Value);
        }
    }
}
