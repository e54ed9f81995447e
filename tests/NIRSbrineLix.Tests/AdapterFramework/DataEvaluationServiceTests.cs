using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.DataEvaluation;
using NIRS_brineLix_App.IoC;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Cryptography;
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Models.Validation;
using NIRS_brineLix_App.Repositories.AppRegistration;
using NIRS_brineLix_App.Repositories.BackendSettings;
using NIRS_brineLix_App.Repositories.Hardware;
using NIRS_brineLix_App.Services.Cryptography;
using NIRS_brineLix_App.Services.DataEvaluation;
using NIRS_brineLix_App.Services.FileSystem;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Devices;
using NIRSbrineLix.Tests.App;
using NIRSbrineLix.Tests.Hal;
using Spectrometer;
using Xunit;
using CalibrationData = NIRS_brineLix_App.Models.Calibration.CalibrationData;
using ConnectionType = NIRS_brinelix_HAL.Base.ConnectionType;

namespace NIRSbrineLix.Tests.AdapterFramework
{
    /// <summary>
    /// The container is built as the app builds it (NIRS_brineLix_App and NIRS_brineLix_App.Adapter.Framework modules, an IServiceProvider over the container);
    /// only the phone's storage and the backend's token (here encrypted as the backend does) are replaced.
    /// </summary>
    public class DataEvaluationServiceTests : IHardwareRepository, IAppRegistrationRepository, IBackendSettingsRepository, IFileSystemInfo, IDisposable
    {
        private readonly SimulatedTriNirsD01 _simulator = new SimulatedTriNirsD01(new SpectrometerSettings());
        private readonly string _folder = Directory.CreateTempSubdirectory("nirs-fw-tests-").FullName;
        private readonly AsymmetricCryptographyKeyPair _keys = CryptographyService.CreateKeyPair().GetAwaiter().GetResult();
        private readonly IDataEvaluationService _service;
        private string _serial;

        public DataEvaluationServiceTests()
        {
            var provider = new ServiceProvider();
            provider.Container = new ContainerBuilder()
                .RegisterInstance<ServiceProvider, IServiceProvider>(provider)
                .Register<NIRS_brineLix_App.IoC.Dependencies>()
                .Register<NIRS_brineLix_App.Adapter.Framework.IoC.Dependencies>()
                .RegisterInstance<DataEvaluationServiceTests, IHardwareRepository>(this)
                .RegisterInstance<DataEvaluationServiceTests, IAppRegistrationRepository>(this)
                .RegisterInstance<DataEvaluationServiceTests, IBackendSettingsRepository>(this)
                .RegisterInstance<DataEvaluationServiceTests, IFileSystemInfo>(this)
                .Build();
            _service = provider.Container.Resolve<IDataEvaluationService>();
        }

        public void Dispose() => Directory.Delete(_folder, true);

        private class ServiceProvider : IServiceProvider
        {
            public IContainer Container;
            public object GetService(Type serviceType) => Container.Resolve(serviceType);
        }

        private async Task<(DevTriNirsD01 device, NIRS_brinelix_HAL.Base.Models.CalibrationData calibration)> CalibratedDevice()
        {
            var device = new DevTriNirsD01();
            device.Connect(new SimulatorConnection(_simulator, ConnectionType.CDC, "COM7"));
            await device.InitializeDeviceAsync();
            CalibrationStepResponse response = null;
            foreach (var step in device.GetCalibrationProcess().CalibrationsSteps)
                response = await ((ICalibrationAsync)device).ProceedCalibrationStepAsync(step.CalibrationInstructionId);
            return (device, response.CalibrationData);
        }

        private static CalibrationDataItem Item(Measurement m, CalibrationMeasurementType type) =>
            new CalibrationDataItem(new CalibrationMeasurementResult(DateTimeOffset.Now, m.DeviceId, m.Encrypted, m.EncodedData), type.ToString());

        private static MultiMeasurementResult Result(Measurement m) =>
            new MultiMeasurementResult(0, "carpets", DateTimeOffset.Now, m.DeviceId, false, null, 0, "NoCampaign", m.Encrypted, new List<string> { m.EncodedData }, false, null);

        [Fact]
        public async Task Encrypted_device_measurement_becomes_a_spectrum_with_the_key_from_the_hardware_token()
        {
            var (device, _) = await CalibratedDevice();
            using var _ = device;

            var spectrum = Assert.Single(await _service.ComputeSpectra(Result(await device.InitializeMeasurementAsync())));

            Assert.Equal(_simulator.Settings.DeviceId, spectrum.HardwareIdentifier);
            Assert.Equal("-log(R)", spectrum.Ylabel);
            Assert.Equal(256, spectrum.X.Count);
            // The shipped sample spectrum's reflectance at 900 nm, the first pixel, is 0.42.
            Assert.Equal(-Math.Log10(0.42), spectrum.Y[0], 3);
        }

        [Fact]
        public async Task Calibration_with_both_reference_targets_is_valid_and_with_a_sample_as_second_target_invalid()
        {
            var (device, calibration) = await CalibratedDevice();
            using var _ = device;
            var health = new HealthStatus(!calibration.CalibrationHealthStatus.CalibrationSuccessful, calibration.CalibrationHealthStatus.HealthStatus);
            var items = calibration.CalibrationMeasurementList.Select(c => Item(c.Measurement, c.CalibrationMeasurementType)).ToList();

            var valid = await _service.ValidateCalibration(new CalibrationData(items, health));
            Assert.Equal(Validity.Valid, valid.Validity);

            var sample = await device.InitializeMeasurementAsync();
            items = calibration.CalibrationMeasurementList.Select(c => c.CalibrationMeasurementType == CalibrationMeasurementType.ReferencTargetMeasurement2
                ? Item(sample, c.CalibrationMeasurementType) : Item(c.Measurement, c.CalibrationMeasurementType)).ToList();
            var invalid = await _service.ValidateCalibration(new CalibrationData(items, health));
            Assert.Equal(Validity.Invalid, invalid.Validity);
            Assert.StartsWith("RatioAverage did not pass", invalid.InvalidityReason);
        }

        [Fact]
        public async Task Library_error_of_a_token_serial_that_is_no_device_key_is_rethrown_as_data_evaluation_exception()
        {
            var (device, _) = await CalibratedDevice();
            using var _ = device;
            _serial = "0042";

            var error = await Assert.ThrowsAsync<DataEvaluationException>(async () => await _service.ComputeSpectra(Result(await device.InitializeMeasurementAsync())));
            Assert.Equal("FRA9018", error.Error.ErrorIdentifier);
            Assert.Contains(_simulator.Settings.DeviceId, error.Error.ErrorMessage);
        }

        // The hardware repository: the device's schema, and its token as the backend sends it.
        public ExternalHardwareInfo ReadExternalHardwareInfo(string hardwareIdentifier) =>
            new ExternalHardwareInfo(hardwareIdentifier, "config", "R16", null, new FirmwareUpdateInfo(false, null, null));
        public void StoreExternalHardwareInfo(ExternalHardwareInfo externalHardwareInfo) { }
        public Task StoreBackendRegionCtsHardwareTokenPair(BackendRegionCtsHardwareTokenPair backendRegionCtsHardwareTokenPair) => Task.CompletedTask;
        public Task<BackendRegionCtsHardwareTokenPair> ReadBackendRegionCtsHardwareTokenPair(string hardwareIdentifier)
        {
            var crypto = new CryptographyService();
            var serial = crypto.EncryptSym(crypto.EncryptAsym(_serial ?? _simulator.Settings.Serial, _keys.PublicKey), hardwareIdentifier, GlobalConfiguration.Salt);
            return Task.FromResult(new BackendRegionCtsHardwareTokenPair(BackendRegion.Global, new CtsHardwareToken(hardwareIdentifier, serial)));
        }

        public BackendRegion BackendRegion { get; set; } = BackendRegion.Global;
        public BackendConfiguration ChinaConfiguration => ApiClientTests.Configuration();
        public BackendConfiguration GlobalConfiguration => ApiClientTests.Configuration();
        public Task<bool> AppRegistrationExists(BackendRegion backendRegion) => Task.FromResult(true);
        public Task SetAppRegistration(BackendRegion backendRegion, AppRegistrationWithPrivateKey appRegistration) => Task.CompletedTask;
        public Task<Guid> GetAppIdentity(BackendRegion backendRegion) => Task.FromResult(Guid.Empty);
        public Task<RSAParameters> GetPublicKey(BackendRegion backendRegion) => Task.FromResult(_keys.PublicKey);
        public Task<RSAParameters> GetPrivateKey(BackendRegion backendRegion) => Task.FromResult(_keys.PrivateKey);
        public void RemoveAppRegistration(BackendRegion backendRegion) { }

        public string AppDataPath => _folder;
        public string PublicDataPath => null;
        public string CachePath => _folder;
    }
}
