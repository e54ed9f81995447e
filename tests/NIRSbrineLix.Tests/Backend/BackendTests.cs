using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Adapter.DataScience.Factories;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Factories.Http;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Contact;
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.Spectrum;
using NIRS_brineLix_App.Models.Validation;
using NIRS_brineLix_App.Repositories.AppRegistration;
using NIRS_brineLix_App.Repositories.BackendSettings;
using NIRS_brineLix_App.Repositories.Firmware;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Repositories.Scorer;
using NIRS_brineLix_App.Repositories.UseCase;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Services.AppInfo;
using NIRS_brineLix_App.Services.Authentication;
using NIRS_brineLix_App.Services.Backend;
using NIRS_brineLix_App.Services.Bundle;
using NIRS_brineLix_App.Services.Calibration;
using NIRS_brineLix_App.Services.Cryptography;
using NIRS_brineLix_App.Services.DeviceConnectivity;
using NIRS_brineLix_App.Services.DeviceInfo;
using NIRS_brineLix_App.Services.Hardware;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brineLix_App.Services.Serialization;
using NIRS_brineLix_App.Services.User;
using Spectrometer;
using Xunit;

namespace NIRSbrineLix.Tests.Backend
{
    /// <summary>The app's own API client and repositories against the backend stand-in on a loopback port (its certificate trusted by trust-cert.sh).</summary>
    public class BackendTests : IAsyncLifetime
    {
        private const string Salt = "backend-test-salt";
        private readonly string _dataDir = Path.Combine(Path.GetTempPath(), "backend-test-" + Guid.NewGuid());
        private readonly Fakes _fakes = new Fakes();
        private Process _backend;
        private UnmonitoredApiService _api;
        private AppRegistrationWithPrivateKey _registration;

        public async Task InitializeAsync()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var dll = typeof(BackendTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "BackendDll").Value;
            _backend = Process.Start(new ProcessStartInfo("dotnet") { ArgumentList = { dll, "--Port", port.ToString(), "--DataDir", _dataDir, "--Salt", Salt } });
            await WaitForPort(port, _backend);

            _fakes.GlobalConfiguration = new BackendConfiguration(BackendStage.Development, Salt, "localhost:" + port,
                new AuthenticationConfiguration("tenant", "login.localhost", "client", "policy", "api", "scope"),
                new AuthenticationOptions(false), new ContactInfo("support@localhost", "https://localhost/", "Local"));
            _api = new UnmonitoredApiService(_fakes, _fakes, _fakes, new HttpClientFactory(), _fakes, new SerializationService())
            {
                BackendConfiguration = _fakes.GlobalConfiguration
            };
            _registration = await AppRegistrationWithPrivateKey.Create();
            await new BackendService(_api, new App.CircuitBreakerTests.NoLogging()).RegisterApp(_registration.ToAppRegistration());
        }

        public async Task DisposeAsync()
        {
            _backend.Kill();
            await _backend.WaitForExitAsync();
            Directory.Delete(_dataDir, true);
        }

        [Fact]
        public async Task RegisteredAppGetsAUserTokenItCanDecryptAndAnUnknownAppIsRefused()
        {
            var users = new UserService(_api);
            var user = await users.GetUserSilently();
            var ctsToken = await users.GetCtsUserToken(user, _registration.AppIdentity);
            _fakes.Registration = _registration;
            var token = await new TokenDecryptionService(_fakes, _fakes, new CryptographyService()).Decrypt(ctsToken, BackendRegion.Global);

            Assert.Equal("Terry", user.Givenname);
            Assert.Equal(user.UserIdentity, token.UserIdentity);
            Assert.True(token.IsInTimeRange());
            var unknown = await Assert.ThrowsAsync<ApiUnsuccessfulResponseException>(() => users.GetCtsUserToken(user, Guid.NewGuid()));
            Assert.Equal(ApiErrorCodes.InvalidAppIdentity, unknown.ProblemDetails.ErrorCode);
        }

        [Fact]
        public async Task DownloadableScorerManifestDecryptsAndLoadsOthersAreRefused()
        {
            var repository = new RemoteScorerManifestRepository(_api);

            var cts = await repository.GetCtsScorerManifest(new ScorerInfo("SCR-PLA-CRP-0", "1.0.0", true), _registration.AppIdentity);
            var manifest = new ManifestDecryptionService(new CryptographyService()).Decrypt(cts, _registration.PrivateKey, Salt);

            Assert.Equal("SCR-PLA-CRP-0", (await new ScorerFactory().Get(manifest)).ScorerIdentity);
            var refused = await Assert.ThrowsAsync<ApiUnsuccessfulResponseException>(() =>
                repository.GetCtsScorerManifest(new ScorerInfo("SCR-ANI-FED-0", "1.0.0", false), _registration.AppIdentity));
            Assert.Equal(HttpStatusCode.Forbidden, refused.Response.Message.StatusCode);
        }

        [Fact]
        public async Task SimulatedDeviceIsCheckedItsSerialDecryptsAndItsFirmwareUpdateDownloads()
        {
            var device = new SimulatedTriNirsD01(new SpectrometerSettings());
            var spectrometer = new TestSpectrometer(new HardwareInfo(device.Settings.DeviceId, device.Name, "triNIRSD01", device.FirmwareVersion,
                NIRS_brineLix_App.Models.Hardware.ConnectionType.BLE, "00:11:22:33:44:55", true, true));
            var hardware = new HardwareService(_api);
            _fakes.Registration = _registration;

            var info = await hardware.GetExternalHardwareInfo(spectrometer);
            var token = await new TokenDecryptionService(_fakes, _fakes, new CryptographyService())
                .Decrypt(await hardware.GetCtsHardwareToken(spectrometer, _registration.AppIdentity), BackendRegion.Global);
            var firmware = await new FirmwareRepository(_api).GetFirmware(info.FirmwareUpdateInfo.FirmwareInfo);

            Assert.Equal("R16", info.SchemaIdentity);
            Assert.Equal(FirmwareUpdateClassification.Optional, info.FirmwareUpdateInfo.Classification);
            Assert.Equal(device.Settings.Serial, token.Serial);
            Assert.Equal(512, firmware.Binary.Length);
        }

        [Fact]
        public async Task SimulatedMeasurementIsScoredListedAndDeleted()
        {
            var useCases = await new RemoteUseCaseRepository(_api).GetUseCases(await new UserService(_api).GetUserSilently());
            var feed = useCases.Single(u => u.UseCaseIdentity == "USC-P0-ANI-FED-0");
            var device = new SimulatedTriNirsD01(new SpectrometerSettings());
            var measurement = new MultiMeasurementResult(0, feed.UseCaseIdentity, DateTimeOffset.Now, device.Settings.DeviceId, false, null, 0,
                "NoCampaign", true, new List<string> { Scan(device, "xsm"), Scan(device, "xsm"), Scan(device, "xsm") }, false, _registration.AppIdentity);
            var bundles = new RemoteScoringBundleRepository(_api);

            var scored = await new RemoteScoringBundleService(_api).EvaluateBundle(
                new NirsBundle(new Sample("S1", "SampleId"), measurement, new List<ProcessedSpectrum>(), null, new List<MetadataItem>()));
            var listed = await bundles.GetBundles(feed, null, null);
            await bundles.DeleteBundle(scored);

            Assert.Equal(new[] { "DataCollection", "USC-P0-ANI-FED-0", "USC-P0-PLA-CRP-0" }, useCases.Select(u => u.UseCaseIdentity).OrderBy(i => i));
            Assert.Equal(3, scored.NirsSpectraList.Count);
            Assert.Equal(new[] { "Protein", "Moisture" }, scored.NirsScoring.ScoringResultList.Select(r => r.Name));
            Assert.True(float.TryParse(scored.NirsScoring.ScoringResultList[0].Value, System.Globalization.CultureInfo.InvariantCulture, out _));
            Assert.Equal(scored.NirsScoring.Id, listed.Single().NirsScoring.Id);
            Assert.Empty(await bundles.GetBundles(feed, null, null));
        }

        [Fact]
        public async Task DataCollectionMeasurementComesBackWithItsSpectra()
        {
            var device = new SimulatedTriNirsD01(new SpectrometerSettings());
            var measurement = new MultiMeasurementResult(0, "DataCollection", DateTimeOffset.Now, device.Settings.DeviceId, false, null, 0,
                "Harvest 2026", true, new List<string> { Scan(device, "xsm") }, false, _registration.AppIdentity);

            var stored = await new RemoteMeasurementBundleService(_api).EvaluateBundle(
                new NirsBundle(new Sample("S1", "SampleId"), measurement, new List<ProcessedSpectrum>(), null, new List<MetadataItem>()));

            Assert.True(stored.NirsMeasurement.Id > 0);
            Assert.Single(stored.NirsSpectraList);
        }

        [Fact]
        public async Task ScoringDeletedOfflineIsRemovedByItsQueuedMeasurementDelete()
        {
            var device = new SimulatedTriNirsD01(new SpectrometerSettings());
            var measurement = new MultiMeasurementResult(0, "USC-P0-PLA-CRP-0", DateTimeOffset.Now, device.Settings.DeviceId, false, null, 0,
                "NoCampaign", true, new List<string> { Scan(device, "xsm") }, false, _registration.AppIdentity);
            var scored = await new RemoteScoringBundleService(_api).EvaluateBundle(
                new NirsBundle(new Sample("S1", "SampleId"), measurement, new List<ProcessedSpectrum>(), null, new List<MetadataItem>()));

            await new RemoteMeasurementBundleRepository(_api).DeleteBundle(RemoteBundleToDelete.CreateFor(scored));

            Assert.Empty(await new RemoteScoringBundleRepository(_api).GetBundles(new NIRS_brineLix_App.Models.UseCase.UseCase("USC-P0-PLA-CRP-0", "", "", "", "", "", "1", 1, null, null, null, "", "", ""), null, null));
        }

        [Fact]
        public async Task CalibrationIsCheckedAndOneFailingTheDeviceChecksIsInvalidated()
        {
            var device = new SimulatedTriNirsD01(new SpectrometerSettings());
            CalibrationData Calibration(string reference2) => new CalibrationData(new List<CalibrationDataItem>
            {
                Item("gdark", "OpenPortMeasurement"), Item("gref", "ReferencTargetMeasurement1"), Item(reference2, "ReferencTargetMeasurement2")
            }, new HealthStatus(false, null));
            CalibrationDataItem Item(string command, string type) =>
                new CalibrationDataItem(new CalibrationMeasurementResult(DateTimeOffset.Now, device.Settings.DeviceId, true, Scan(device, command)), type);
            var service = new RemoteCalibrationService(_api);
            var failing = Calibration("gdark");

            var valid = await service.EvaluateCalibrationData(Calibration("gref2"));
            var invalid = await service.EvaluateCalibrationData(failing);

            Assert.Equal(Validity.Valid, valid.Validity.Validity);
            Assert.True(valid.Id > 0);
            Assert.Same(failing, invalid);
            Assert.Equal(Validity.Invalid, invalid.Validity.Validity);
        }

        [Fact]
        public async Task RequestWithoutAValidTokenIsRefused()
        {
            _fakes.Token = "";

            var refused = await Assert.ThrowsAsync<ApiUnsuccessfulResponseException>(() => new UserService(_api).GetUserSilently());

            Assert.Equal(HttpStatusCode.Unauthorized, refused.Response.Message.StatusCode);
            Assert.Equal("API0401", refused.ProblemDetails.ErrorCode);
        }

        private static async Task WaitForPort(int port, Process backend)
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    using var client = new TcpClient();
                    await client.ConnectAsync(IPAddress.Loopback, port);
                    return;
                }
                catch (SocketException) when (attempt < 100 && !backend.HasExited)
                {
                    await Task.Delay(200);
                }
            }
        }

        /// <summary>The 944 payload bytes of the frame the simulated D01 sends for a command, as the HAL encodes them.</summary>
        private static string Scan(SimulatedTriNirsD01 device, string command)
        {
            var frame = device.Receive(Encoding.ASCII.GetBytes(command + "\n")).Skip(1).SelectMany(p => p).ToArray();
            return Convert.ToBase64String(frame, 16, 944);
        }

        private class TestSpectrometer : NIRS_brineLix_App.Models.Spectrometer.Spectrometer
        {
            public TestSpectrometer(HardwareInfo info) => HardwareInfo = info;

            public override HardwareInfo HardwareInfo { get; protected set; }
        }

        private class Fakes : IAppInfo, IDeviceInfo, IAuthenticator, INetworkInfo, IAppRegistrationRepository, IBackendSettingsRepository
        {
            public string Token = "eyJhbGciOiJub25lIn0." + Base64Url("{\"sub\":\"5f0c6ad2-0000-4000-8000-000000000001\",\"emails\":[\"tester@example.com\"],\"exp\":" +
                DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds() + "}") + ".";
            public AppRegistrationWithPrivateKey Registration;
            public string Name => "brineLix";
            public string Version => "1.0.0";
            public string Build => "1";
            public void ShowSettings() { }
            public void TrackVersion() { }
            public string Manifacturer => "Test";
            public string Model => "Host";
            public string PlatformName => "Android";
            public string PlatformVersion => "13";
            public BackendConfiguration BackendConfiguration { get; set; }
            public Task<string> GetToken(AuthenticationMode mode, CancellationToken ct = default) => Task.FromResult(mode == AuthenticationMode.None ? "" : Token);
            public Task<bool> HasCachedAccount() => Task.FromResult(true);
            public Task ClearTokenCache() => Task.CompletedTask;
            public IObservableState<NetworkStatus> NetworkStatus { get; } = new StateSubject<NetworkStatus>(new NetworkStatus(NetworkAccess.Internet, new[] { NetworkProfile.Wifi }));
            public Task<bool> AppRegistrationExists(BackendRegion region) => Task.FromResult(Registration != null);
            public Task SetAppRegistration(BackendRegion region, AppRegistrationWithPrivateKey registration) => Task.FromResult(Registration = registration);
            public Task<Guid> GetAppIdentity(BackendRegion region) => Task.FromResult(Registration.AppIdentity);
            public Task<RSAParameters> GetPublicKey(BackendRegion region) => Task.FromResult(Registration.PublicKey);
            public Task<RSAParameters> GetPrivateKey(BackendRegion region) => Task.FromResult(Registration.PrivateKey);
            public void RemoveAppRegistration(BackendRegion region) => Registration = null;
            public BackendRegion BackendRegion { get; set; } = BackendRegion.Global;
            public BackendConfiguration ChinaConfiguration => GlobalConfiguration;
            public BackendConfiguration GlobalConfiguration { get; set; }

            private static string Base64Url(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
