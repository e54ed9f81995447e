using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Bluetooth;
using NIRS_brineLix_App.Exceptions.Hardware;
using NIRS_brineLix_App.Factories.Hardware;
using NIRS_brineLix_App.IoC;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.Logging;
using NIRSbrineLix.Tests.Hal;
using Spectrometer;
using Xunit;
using AppSpectrometer = NIRS_brineLix_App.Models.Spectrometer.Spectrometer;

namespace NIRSbrineLix.Tests.HalAdapter
{
    /// <summary>The app's spectrometer jobs through NIRS_brineLix_App.Adapter.HAL as its IoC module joins it, over NIRS_brinelix_HAL.Android's BLE code on the Android stand-in.</summary>
    public class HalAdapterTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);
        private readonly SimulatedTriNirsD01 _spectrometer = new SimulatedTriNirsD01(new SpectrometerSettings());
        private readonly RecordingLog _log = new RecordingLog();
        private readonly IConnectionManagerFactory _factory;
        private IConnectionManager _connection;

        public HalAdapterTests()
        {
            SimulatedRadio.Spectrometer = _spectrometer;
            SimulatedRadio.InRange = true;
            _factory = new ContainerBuilder().Register<NIRS_brineLix_App.Adapter.HAL.IoC.Dependencies>().RegisterInstance<RecordingLog, ILoggingService>(_log)
                .Build().Resolve<IConnectionManagerFactory>();
        }

        public void Dispose() => _connection?.Dispose();

        /// <summary>Searches as the app does (a manager per search), connects with another one and initializes.</summary>
        private async Task<IHardwareHandler> ConnectedHandler()
        {
            AppSpectrometer found;
            using (var search = _factory.Get())
            {
                var first = new TaskCompletionSource<AppSpectrometer>();
                var finished = new TaskCompletionSource<List<AppSpectrometer>>();
                search.SpectrometerFound += (s, e) => first.TrySetResult(e.Spectrometer);
                search.SpectrometerSearchFinished += (s, e) => finished.TrySetResult(e.Spectrometers.ToList());
                search.StartSpectrometerSearch();
                found = await first.Task.WaitAsync(Wait);
                search.StopSpectrometerSearch();
                Assert.Contains(found, await finished.Task.WaitAsync(Wait));
            }
            _connection = _factory.Get();
            var handler = await _connection.ConnectToSpectrometer(found);
            Assert.True((await handler.InitializeDevice()).Success);
            return handler;
        }

        [Fact]
        public async Task SearchFindsTheSpectrometerAndConnectInitializesItAndPublishesItsStatus()
        {
            using var handler = await ConnectedHandler();
            Assert.Equal(_spectrometer.Settings.DeviceId, handler.HardwareInfo.HardwareIdentifier);
            Assert.Equal(ConnectionType.BLE, handler.HardwareInfo.ConnectionType);
            Assert.Equal(_spectrometer.FirmwareVersion, handler.HardwareInfo.FirmwareVersion);
            Assert.Equal(_spectrometer.BatteryLevel, handler.HardwareStatus.Value.Battery);
            Assert.False(handler.HardwareStatus.Value.IsCalibrated);
            // The HAL's own log lines reach the app's logging service.
            Assert.Contains(_log.Messages, m => m.StartsWith("HAL Internal Log"));
        }

        [Fact]
        public async Task CalibratesStepByStepThenMeasuresIntoTheAppsMeasurementResult()
        {
            using var handler = await ConnectedHandler();
            var process = handler.GetCalibrationProcess();
            Assert.Equal(3, process.TotalSteps);
            CalibrationStepResult result = null;
            foreach (var step in process.CalibrationSteps)
            {
                Assert.Null(result?.CalibrationData);
                result = await handler.PerformCalibrationStep(step.Identifier);
            }
            Assert.True(result.CalibrationFinished);
            Assert.True(result.CalibrationData.IsSuccessfulCalibration);
            Assert.True(handler.HardwareStatus.Value.IsCalibrated);

            var measurement = await handler.PerformMeasurement();
            Assert.Equal(_spectrometer.Settings.DeviceId, measurement.HardwareIdentifier);
            Assert.True(measurement.Encrypted);
            Assert.NotEmpty(Convert.FromBase64String(measurement.EncodedData));
            Assert.InRange(measurement.Timestamp, DateTimeOffset.Now.AddMinutes(-1), DateTimeOffset.Now.AddMinutes(1));
        }

        [Fact]
        public async Task MeasurementBeforeCalibrationFailsWithTheHalErrorAndTheAppsInstruction()
        {
            using var handler = await ConnectedHandler();
            var error = (await Assert.ThrowsAsync<HardwareException>(() => handler.PerformMeasurement())).Error;
            Assert.Equal(1010, error.ErrorId);
            Assert.Equal(ErrorHandlingInstruction.CancelAndShowMessage, error.Instruction);
        }

        [Fact]
        public async Task FirmwareUpdateReportsProgressAndTheRebootAsADisconnect()
        {
            var handler = await ConnectedHandler();
            var progress = new List<double>();
            var disconnected = new TaskCompletionSource<bool>();
            handler.FirmwareUpdateProceeded += (s, e) => progress.Add(e.Progress.Progress);
            handler.Disconnected += (s, e) => disconnected.TrySetResult(true);

            await handler.UpdateFirmwareAsync(TriNirsD01Tests.Uf2Image("app 1.8.0 build", 2));
            Assert.Equal(new[] { 0, 0.5, 1 }, progress);
            Assert.Equal("1.8.0", _spectrometer.FirmwareVersion);
            await disconnected.Task.WaitAsync(Wait);
        }

        [Fact]
        public async Task SpectrometerSwitchedOffIsReportedAsADisconnect()
        {
            var handler = await ConnectedHandler();
            var disconnected = new TaskCompletionSource<bool>();
            handler.Disconnected += (s, e) => disconnected.TrySetResult(true);

            SimulatedRadio.InRange = false;
            await disconnected.Task.WaitAsync(Wait);
        }

        private class RecordingLog : ILoggingService
        {
            public List<string> Messages { get; } = new List<string>();
            public LogLevel LogLevel { get; set; } = LogLevel.Debug;
            public void SetUser(User user) { }
            public void LogDebug(string message, LogProperties properties = null, [CallerMemberName] string caller = "") => Add(message);
            public void LogInfo(string message, LogProperties properties = null, [CallerMemberName] string caller = "") => Add(message);
            public void LogDeviceMonitoring(Exception ex, LogProperties properties = null, [CallerMemberName] string caller = "") => Add(ex.Message);
            public void LogWarning(string message, LogProperties properties = null, [CallerMemberName] string caller = "") => Add(message);
            public void LogError(Exception ex, LogProperties properties = null, [CallerMemberName] string caller = "", params LogAttachment[] attachments) => Add(ex.Message);
            public void LogFatal(Exception ex) => Add(ex.Message);
            private void Add(string message) { lock (Messages) Messages.Add(message); }
        }
    }
}
