using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Factories.Scorer;
using NIRS_brineLix_App.IoC;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.DataEvaluation;
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Models.Feedback;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Metadata.Predefined.Raw;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.Scoring;
using NIRS_brineLix_App.Models.Selection;
using NIRS_brineLix_App.Models.Spectrum;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Models.Validation;
using NIRS_brineLix_App.Repositories.AppRegistration;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Repositories.DisplayTemplate;
using NIRS_brineLix_App.Repositories.Metadata;
using NIRS_brineLix_App.Repositories.Scorer;
using NIRS_brineLix_App.Repositories.UseCase;
using NIRS_brineLix_App.Services.AppInfo;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Services.Authentication;
using NIRS_brineLix_App.Services.Bundle;
using NIRS_brineLix_App.Services.Calibration;
using NIRS_brineLix_App.Services.Cryptography;
using NIRS_brineLix_App.Services.DataEvaluation;
using NIRS_brineLix_App.Services.DeviceConnectivity;
using NIRS_brineLix_App.Services.DeviceInfo;
using NIRS_brineLix_App.Services.Feedback;
using NIRS_brineLix_App.Services.FileSystem;
using NIRS_brineLix_App.Services.Preferences;
using NIRS_brineLix_App.Services.SecureStorage;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.Services.User;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_App.UX.Services.UserInteraction;
using Availability = NIRS_brineLix_App.Models.Api.ApiAvailability;
using UseCaseModel = NIRS_brineLix_App.Models.UseCase.UseCase;
using UserModel = NIRS_brineLix_App.Models.User.User;

namespace NIRSbrineLix.Tests.UX
{
    /// <summary>
    /// NIRS_brineLix_App and NIRS_brineLix_App.UX as their IoC modules join them; the phone, the back end, NIRS_brineLix_App.Adapter.Framework's data evaluation and the
    /// DataScience scorer factory are doubles.
    /// </summary>
    internal sealed class UxApp : IDisposable
    {
        public readonly Phone Phone = new Phone();
        public readonly Backend Backend = new Backend();
        public readonly IContainer Container;

        public UxApp()
        {
            Container = new ContainerBuilder()
                .Register<NIRS_brineLix_App.IoC.Dependencies>()
                .Register<NIRS_brineLix_App.UX.IoC.Dependencies>()
                .RegisterInstance<Phone, IAppInfo>(Phone).RegisterInstance<Phone, IDeviceInfo>(Phone)
                .RegisterInstance<Phone, IFileSystemInfo>(Phone).RegisterInstance<Phone, ISecureStorage>(Phone)
                .RegisterInstance<Phone, IPreferences>(Phone).RegisterInstance<Phone, IMainThread>(Phone)
                .RegisterInstance<Phone, IThreadService>(Phone).RegisterInstance<Phone, INetworkInfo>(Phone)
                .RegisterInstance<Phone, IAuthenticator>(Phone).RegisterInstance<Phone, IUserInteractionService>(Phone)
                .RegisterInstance<Phone, NIRS_brineLix_App.Services.Geolocator.IGeolocator>(Phone)
                .RegisterInstance<Backend, IApiAvailability>(Backend).RegisterInstance<Backend, IUserService>(Backend)
                .RegisterInstance<Backend, IRemoteUseCaseRepository>(Backend)
                .RegisterInstance<Backend, IRemoteDisplayTemplateRepository>(Backend)
                .RegisterInstance<Backend, IRemoteRawPredefinedMetadataTemplateRepository>(Backend)
                .RegisterInstance<Backend, IRemoteScorerManifestRepository>(Backend)
                .RegisterInstance<Backend, IRemoteUseCasePictureRepository>(Backend)
                .RegisterInstance<Backend, IRemoteScoringBundleService>(Backend)
                .RegisterInstance<Backend, IRemoteMeasurementBundleService>(Backend)
                .RegisterInstance<Backend, IRemoteCalibrationService>(Backend)
                .RegisterInstance<Backend, IRemoteFeedbackService>(Backend)
                .RegisterInstance<Backend, IDataEvaluationService>(Backend)
                .RegisterInstance<Backend, IScorerFactory>(Backend)
                .Build();
        }

        public T Get<T>() where T : class => Container.Resolve<T>();

        /// <summary>
        /// The stored app registration and a user whose token (encrypted as the back end does) is valid
        /// from createdAt to expiresAt.
        /// </summary>
        public async Task SignIn(DateTimeOffset createdAt, DateTimeOffset expiresAt)
        {
            var registration = await AppRegistrationWithPrivateKey.Create();
            await Get<IAppRegistrationRepository>().SetAppRegistration(BackendRegion.Global, registration);
            await Get<IBackendHelper>().Init();
            await Get<IAppRegistrator>().LoadOrRegister(BackendRegion.Global);
            Backend.Keys = registration;
            Backend.TokenRange = (createdAt, expiresAt);
            await Get<IUserManager>().IdentifyUserInteractively(BackendRegion.Global, registration.AppIdentity);
        }

        public void Dispose() => Directory.Delete(Phone.AppDataPath, true);
    }

    internal sealed class Phone : IAppInfo, IDeviceInfo, IFileSystemInfo, ISecureStorage, IPreferences, IMainThread, INetworkInfo,
        IAuthenticator, IUserInteractionService, NIRS_brineLix_App.Services.Geolocator.IGeolocator
    {
        private readonly Dictionary<string, object> _store = new Dictionary<string, object> { ["BackendRegion"] = "Global" };
        public readonly List<Message> Messages = new List<Message>();

        public string Name => "brineLix";
        public string Version => "1.0.0";
        public string Build => "1";
        public void ShowSettings() { }
        public void TrackVersion() { }
        public string Manifacturer => "Test";
        public string Model => "Phone";
        public string PlatformName => "Android";
        public string PlatformVersion => "13";
        public string AppDataPath { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "nirs-ux-" + Guid.NewGuid().ToString("N"))).FullName;
        public string PublicDataPath => AppDataPath;
        public string CachePath => AppDataPath;

        public Task Store(string key, string value) { _store["s:" + key] = value; return Task.CompletedTask; }
        public Task<string> Load(string key) => Task.FromResult(_store.TryGetValue("s:" + key, out var v) ? (string)v : null);
        public void Remove(string key) => _store.Remove("s:" + key);
        public bool Exists(string key, string sharedName = default) => _store.ContainsKey(key);
        public void Store(string key, bool value, string sharedName = default) => _store[key] = value;
        public void Store(string key, int value, string sharedName = default) => _store[key] = value;
        public void Store(string key, string value, string sharedName = default) => _store[key] = value;
        public bool Load(string key, bool defaultValue, string sharedName = default) => _store.TryGetValue(key, out var v) ? (bool)v : defaultValue;
        public int Load(string key, int defaultValue, string sharedName = default) => _store.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public string Load(string key, string defaultValue, string sharedName = default) => _store.TryGetValue(key, out var v) ? (string)v : defaultValue;
        public void Remove(string key, string sharedName = default) => _store.Remove(key);

        public void BeginInvokeOnMainThread(Action action) => action();
        public Task InvokeOnMainThreadAsync(Action action) { action(); return Task.CompletedTask; }
        public Task<T> InvokeOnMainThreadAsync<T>(Func<T> func) => Task.FromResult(func());
        public Task InvokeOnMainThreadAsync(Func<Task> funcTask) => funcTask();
        public Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) => funcTask();

        public IObservableState<NetworkStatus> NetworkStatus { get; } = new StateSubject<NetworkStatus>(new NetworkStatus(NetworkAccess.Internet, new[] { NetworkProfile.Wifi }));

        public BackendConfiguration BackendConfiguration { get; set; }
        public Task<string> GetToken(AuthenticationMode authenticationMode, CancellationToken cancellationToken = default) => Task.FromResult("token");
        public Task<bool> HasCachedAccount() => Task.FromResult(true);
        public Task ClearTokenCache() => Task.CompletedTask;

        public Task<bool> IsLocationEnabled() => Task.FromResult(false);
        public Task<NIRS_brineLix_App.Models.Geolocation.Geolocation> GetLocation(TimeSpan timeout, CancellationToken cancellationToken) => throw new NotSupportedException();

        public Task ShowMessage(Message message, UserOption continueOption) { Messages.Add(message); return Task.CompletedTask; }
        public Task<bool> ShowDecision(Message message, UserOption acceptOption, UserOption cancelOption) { Messages.Add(message); return Task.FromResult(false); }
        public Task<SelectionResult<T>> ShowSelectionOptions<T>(string subject, StringBasedSelection<T> selection) where T : class => throw new NotSupportedException();
        public Task<SelectionResult<T>> ShowSelectionOptions<T>(string subject, UserOption cancelOption, CancelableStringBasedSelection<T> selection) where T : class => throw new NotSupportedException();
    }

    /// <summary>
    /// The back end's endpoints as the app's remote repositories and services see them. While Offline, every
    /// call fails as the circuit-monitored API service does.
    /// </summary>
    internal sealed class Backend : IApiAvailability, IUserService, IRemoteUseCaseRepository, IRemoteDisplayTemplateRepository,
        IRemoteRawPredefinedMetadataTemplateRepository, IRemoteScorerManifestRepository, IRemoteUseCasePictureRepository,
        IRemoteScoringBundleService, IRemoteMeasurementBundleService, IRemoteCalibrationService, IRemoteFeedbackService,
        IRemoteScoringBundleRepository, IRemoteBundleDeletion, IDataEvaluationService, IScorerFactory
    {
        private readonly CryptographyService _crypto = new CryptographyService();
        private readonly StateSubject<Availability> _availability = new StateSubject<Availability>(Availability.Available);
        private const string Salt = "brineLix-local-global-salt";
        public AppRegistrationWithPrivateKey Keys;
        public (DateTimeOffset CreatedAt, DateTimeOffset ExpiresAt) TokenRange;
        public readonly List<UseCaseModel> UseCases = new List<UseCaseModel>();
        public readonly List<RawDisplayTemplate> DisplayTemplates = new List<RawDisplayTemplate>();
        public readonly List<NirsBundle> Bundles = new List<NirsBundle>();
        public readonly List<CalibrationData> Calibrations = new List<CalibrationData>();
        public readonly List<Feedback> Feedback = new List<Feedback>();
        public readonly List<string> ScorersBuilt = new List<string>();
        private int _lastScoringId;
        private int _lastMeasurementId;

        public bool Offline
        {
            get => _availability.Value != Availability.Available;
            set => _availability.SetValue(value ? Availability.Unavailable : Availability.Available);
        }

        public IObservableState<ApiAvailability> ApiAvailability => _availability;

        private T Answer<T>(Func<T> answer) => Offline ? throw new ApiCircuitOpenException() : answer();

        private string Encrypt(string value, string password) =>
            _crypto.EncryptSym(_crypto.EncryptAsym(value, Keys.PublicKey), password, Salt);

        private static UserModel User => new UserModel("user-1", "Doe", "Jane", "jane@localhost", new NIRS_brineLix_App.Models.Culture.Culture("en-US", "English"), "Org");

        public Task<UserModel> GetUserSilently() => Task.FromResult(Answer(() => User));
        public Task<UserModel> GetUserInteractively() => GetUserSilently();
        public Task<UserModel> IdentifyUserInteractively() => GetUserSilently();
        public Task DeactivateUser() => Task.CompletedTask;
        public Task<CtsUserToken> GetCtsUserToken(UserModel user, Guid appIdentity) => Task.FromResult(Answer(() => new CtsUserToken(user.UserIdentity,
            Encrypt(TokenRange.CreatedAt.ToString("o", CultureInfo.InvariantCulture), user.UserIdentity),
            Encrypt(TokenRange.ExpiresAt.ToString("o", CultureInfo.InvariantCulture), user.UserIdentity))));

        public Task<List<UseCaseModel>> GetUseCases(UserModel user) => Task.FromResult(Answer(() => new List<UseCaseModel>(UseCases)));
        public Task<List<UseCaseModel>> GetUseCases(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer, UserModel user) => GetUseCases(user);
        public Task<List<RawDisplayTemplate>> GetRawDisplayTemplates() => Task.FromResult(Answer(() => new List<RawDisplayTemplate>(DisplayTemplates)));
        public Task<RawPredefinedMetadataTemplate> GetRawPredefinedMetadataTemplate(string identity) => throw new NotSupportedException();
        public Task<UseCasePicture> GetUseCasePicture(UseCaseModel useCase) => throw new NotSupportedException();

        /// <summary>
        /// The manifest as the back end sends it: a symmetric key wrapped with the app's public key, then the
        /// manifest encrypted with that key.
        /// </summary>
        public Task<CtsScorerManifest> GetCtsScorerManifest(ScorerInfo scorerInfo, Guid appIdentity) => Task.FromResult(Answer(() =>
        {
            var key = Guid.NewGuid().ToString();
            return new CtsScorerManifest(scorerInfo.ScorerIdentity, scorerInfo.BuildId,
                _crypto.EncryptAsym(key, Keys.PublicKey) + _crypto.EncryptSym("{\"Version\":\"v1\"}", key, Salt));
        }));

        /// <summary>The bundle is kept as answered: its measurement and scoring with new ids.</summary>
        public Task<NirsBundle> EvaluateBundle(NirsBundle bundle) => Task.FromResult(Answer(() =>
        {
            var m = bundle.NirsMeasurement;
            var stored = new NirsBundle(bundle.NirsSample, new MultiMeasurementResult(++_lastMeasurementId, m.UseCaseIdentity, m.Timestamp, m.HardwareIdentifier,
                    m.IsLinkedToOfflineCalibration, m.OfflineCalibrationIdentifier, m.CalibrationDataId, m.CampaignName, m.Encrypted, m.EncodedDataList, m.WasTakenOffline, m.AppIdentity),
                new List<ProcessedSpectrum>(), new Scoring(++_lastScoringId, DateTimeOffset.Now, m.UseCaseIdentity,
                new List<ScoringResult> { new ScoringResult(1, "Remote", "Float", "2", "%") }), bundle.NirsMetadataList);
            Bundles.Add(stored);
            return stored;
        }));

        public Task<IncompleteList<NirsBundle>> GetBundles(UseCaseModel useCase, Campaign campaign, Sample sample) => Task.FromResult(Answer(() =>
        {
            var bundles = Bundles.FindAll(bundle => bundle.BelongsToUseCase(useCase));
            return new IncompleteList<NirsBundle>(bundles, bundles.Count);
        }));

        public Task DeleteBundle(NirsBundle bundle) => Task.FromResult(Answer(() => Bundles.RemoveAll(stored => stored.NirsScoring.Id == bundle.NirsScoring.Id)));

        /// <summary>Deleting a measurement deletes its scoring too.</summary>
        public Task DeleteBundle(RemoteBundleToDelete bundle) => Task.FromResult(Answer(() => Bundles.RemoveAll(stored => stored.NirsMeasurement.Id == bundle.MeasurementId)));

        public Task<CalibrationData> EvaluateCalibrationData(CalibrationData calibrationData) => Task.FromResult(Answer(() =>
        {
            Calibrations.Add(calibrationData);
            return calibrationData;
        }));

        public Task<FeedbackSenderResult> SendFeedback(Feedback feedback) => Task.FromResult(Answer(() =>
        {
            Feedback.Add(feedback);
            return new FeedbackSenderResult(true, true);
        }));

        public Task<List<ProcessedSpectrum>> ComputeSpectra(MultiMeasurementResult multiMeasurementResult) =>
            Task.FromResult(new List<ProcessedSpectrum> { new ProcessedSpectrum(multiMeasurementResult.HardwareIdentifier, "nm", new List<float> { 1000, 1100 }, "A", new List<float> { 0.1f, 0.2f }) });

        public Task<ReasonedValidity> ValidateCalibration(CalibrationData calibrationData) => throw new NotSupportedException();

        public Task<IScorer> Get(ScorerManifest scorerManifest)
        {
            ScorersBuilt.Add(scorerManifest.Manifest);
            return Task.FromResult<IScorer>(new Scorer(scorerManifest));
        }

        private sealed class Scorer : IScorer
        {
            public Scorer(ScorerManifest manifest) { ScorerIdentity = manifest.ScorerIdentity; BuildId = manifest.BuildId; }
            public string ScorerIdentity { get; }
            public string BuildId { get; }
            public Task<List<ScoringResult>> Score(List<ProcessedSpectrum> spectra) =>
                Task.FromResult(new List<ScoringResult> { new ScoringResult(1, "Local", "Float", spectra.Count.ToString(CultureInfo.InvariantCulture), "%") });
        }
    }
}
