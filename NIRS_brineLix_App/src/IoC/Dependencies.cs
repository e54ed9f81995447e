/*
 * Records the app's type mappings in an Autofac ContainerBuilder: factories, loggers, parsers,
 * repositories and services. RegisterTo chains five group methods through Apply, and each group
 * adds a run of RegisterSingleton calls pairing an implementation type with one or more
 * interfaces. Nothing is constructed here; constructor dependencies between the groups are worked
 * out only when the built container resolves a type.
 */
using Autofac;
using NIRS_brineLix_App.Factories.DisplayTemplate.Comparison;
using NIRS_brineLix_App.Factories.DisplayTemplate.ResultCharacteristics;
using NIRS_brineLix_App.Factories.Http;
using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models.Resilience;
using NIRS_brineLix_App.Parsers.DisplayTemplate;
using NIRS_brineLix_App.Parsers.EnumMember;
using NIRS_brineLix_App.Parsers.Metadata;
using NIRS_brineLix_App.Repositories.AppRegistration;
using NIRS_brineLix_App.Repositories.BackendSettings;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Repositories.Calibration;
using NIRS_brineLix_App.Repositories.CalibrationReference;
using NIRS_brineLix_App.Repositories.ConsentManagement;
using NIRS_brineLix_App.Repositories.Culture;
using NIRS_brineLix_App.Repositories.DisplayTemplate;
using NIRS_brineLix_App.Repositories.Feedback;
using NIRS_brineLix_App.Repositories.Firmware;
using NIRS_brineLix_App.Repositories.Hardware;
using NIRS_brineLix_App.Repositories.Logging;
using NIRS_brineLix_App.Repositories.Metadata;
using NIRS_brineLix_App.Repositories.Scorer;
using NIRS_brineLix_App.Repositories.Spectrometer;
using NIRS_brineLix_App.Repositories.UseCase;
using NIRS_brineLix_App.Repositories.User;
using NIRS_brineLix_App.Repositories.UserSettings;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Services.Automation;
using NIRS_brineLix_App.Services.Backend;
using NIRS_brineLix_App.Services.Bundle;
using NIRS_brineLix_App.Services.Calibration;
using NIRS_brineLix_App.Services.ConsentManagement;
using NIRS_brineLix_App.Services.Cryptography;
using NIRS_brineLix_App.Services.Culture;
using NIRS_brineLix_App.Services.Feedback;
using NIRS_brineLix_App.Services.FileSystem;
using NIRS_brineLix_App.Services.Hardware;
using NIRS_brineLix_App.Services.LiteDb;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brineLix_App.Services.Logging.Logger;
using NIRS_brineLix_App.Services.Resource;
using NIRS_brineLix_App.Services.Serialization;
using NIRS_brineLix_App.Services.Spectrometer;
using NIRS_brineLix_App.Services.User;

namespace NIRS_brineLix_App.IoC
{
    public class Dependencies : IDependencies
    {
        public void RegisterTo(ContainerBuilder builder)
        {
            // A null builder throws before any group is applied.
            _ = Preconditions.ThrowIfNull(builder, nameof(builder));

            // The group order matters only if two registrations claim the same interface, where
            // Autofac resolves the later one by default; dependencies across groups, such as
            // ResultCharacteristicsFactory needing IEnumMemberParser from RegisterParser, are
            // satisfied at resolve time whatever the order.
            builder.
                Apply(RegisterFactories).
                Apply(RegisterLoggers).
                Apply(RegisterParser).
                Apply(RegisterRepositories).
                Apply(RegisterServices);
        }

        private void RegisterFactories(ContainerBuilder builder)
        {
            // LiteDbServiceFactory's constructor has an optional alternativeFilePath string, and
            // when Autofac cannot resolve a string it uses the declared default of null. Of these
            // factories only LiteDbServiceFactory keeps mutable state, its per-database caches,
            // and HttpClientFactory creates a new client on every Get however it is registered.
            builder.
                RegisterSingleton<ComparisonFactory, IComparisonFactory>().
                RegisterSingleton<HttpClientFactory, IHttpClientFactory>().
                RegisterSingleton<LiteDbServiceFactory, ILiteDbServiceFactory>().
                RegisterSingleton<ResultCharacteristicsFactory, IResultCharacteristicsFactory>();
        }

        private void RegisterLoggers(ContainerBuilder builder)
        {
            // Each logger has its own interface, so a consumer asks for a specific logger by type
            // rather than receiving one of several implementations.
            builder.
                RegisterSingleton<AppCenterLogger, IAppCenterLogger>().
                RegisterSingleton<DebugLogger, IDebugLogger>().
                RegisterSingleton<NLogger, INLogger>();
        }

        private void RegisterParser(ContainerBuilder builder)
        {
            // EnumMemberParser here is the IEnumMemberParser that ResultCharacteristicsFactory
            // receives through its constructor.
            builder.
                RegisterSingleton<DisplayTemplateParser, IDisplayTemplateParser>().
                RegisterSingleton<EnumMemberParser, IEnumMemberParser>().
                RegisterSingleton<PredefinedMetadataTemplateParser, IPredefinedMetadataTemplateParser>();
        }

        private void RegisterRepositories(ContainerBuilder builder)
        {
            // Local and remote variants of a data source get separate interfaces, so a consumer
            // picks storage or network access by the interface it requests.
            // RemoteMeasurementBundleRepository is the one entry in this group given a third type
            // argument, which also maps it to IRemoteBundleDeletion.
            builder.
                RegisterSingleton<AppRegistrationRepository, IAppRegistrationRepository>().
                RegisterSingleton<BackendSettingsRepository, IBackendSettingsRepository>().
                RegisterSingleton<CalibrationReferenceRepository, ICalibrationReferenceRepository>().
                RegisterSingleton<ConsentManagementRepository, IConsentManagementRepository>().
                RegisterSingleton<CultureRepository, ICultureRepository>().
                RegisterSingleton<FirmwareRepository, IFirmwareRepository>().
                RegisterSingleton<HardwareRepository, IHardwareRepository>().
                RegisterSingleton<LocalBundleRepository, ILocalBundleRepository>().
                RegisterSingleton<LocalCalibrationRepository, ILocalCalibrationRepository>().
                RegisterSingleton<LocalCampaignRepository, ILocalCampaignRepository>().
                RegisterSingleton<LocalFeedbackRepository, ILocalFeedbackRepository>().
                RegisterSingleton<LocalRawDisplayTemplateRepository, ILocalRawDisplayTemplateRepository>().
                RegisterSingleton<LocalRawPredefinedMetadataTemplateRepository, ILocalRawPredefinedMetadataTemplateRepository>().
                RegisterSingleton<LocalScorerManifestRepository, ILocalScorerManifestRepository>().
                RegisterSingleton<LocalUseCaseRepository, ILocalUseCaseRepository>().
                RegisterSingleton<LocalUseCasePictureRepository, ILocalUseCasePictureRepository>().
                RegisterSingleton<LocalUserSettingsRepository, ILocalUserSettingsRepository>().
                RegisterSingleton<LoggingRepository, ILoggingRepository>().
                RegisterSingleton<RemoteCampaignRepository, IRemoteCampaignRepository>().
                RegisterSingleton<RemoteDisplayTemplateRepository, IRemoteDisplayTemplateRepository>().
                RegisterSingleton<RemoteMeasurementBundleRepository, IRemoteMeasurementBundleRepository, IRemoteBundleDeletion>().
                RegisterSingleton<RemoteRawPredefinedMetadataTemplateRepository, IRemoteRawPredefinedMetadataTemplateRepository>().
                RegisterSingleton<RemoteScorerManifestRepository, IRemoteScorerManifestRepository>().
                RegisterSingleton<RemoteScoringBundleRepository, IRemoteScoringBundleRepository>().
                RegisterSingleton<RemoteUseCaseRepository, IRemoteUseCaseRepository>().
                RegisterSingleton<RemoteUseCasePictureRepository, IRemoteUseCasePictureRepository>().
                RegisterSingleton<RemoteUserSettingsRepository, IRemoteUserSettingsRepository>().
                RegisterSingleton<SpectrometerRepository, ISpectrometerRepository>().
                RegisterSingleton<UserRepository, IUserRepository>().
                RegisterSingleton<UserAppSettingsRepository, IUserAppSettingsRepository>();
        }

        private void RegisterServices(ContainerBuilder builder)
        {
            // CircuitMonitoredApiService is additionally mapped to IApiAvailability, while
            // UnmonitoredApiService has an interface of its own, so callers choose monitored or
            // unmonitored API access by the interface they request. FileSystemService here
            // supplies the IFileSystemService that LiteDbServiceFactory takes in its constructor.
            builder.
                RegisterSingleton<CircuitMonitoredApiService, IApiService, IApiAvailability>().
                RegisterSingleton<AutomationService, IAutomationService>().
                RegisterSingleton<BackendService, IBackendService>().
                RegisterSingleton<ApiCircuitBreaker, ICircuitBreaker>().
                RegisterSingleton<ApiCircuitResetStrategy, ICircuitResetStrategy>().
                RegisterSingleton<CmpsdkWrapper, ICmpsdkWrapper>().
                RegisterSingleton<ConsentManager, IConsentManager>().
                RegisterSingleton<CryptographyService, ICryptographyService>().
                RegisterSingleton<CultureService, ICultureService>().
                RegisterSingleton<FileSystemService, IFileSystemService>().
                RegisterSingleton<HardwareService, IHardwareService>().
                RegisterSingleton<LiteDbService, ILiteDbService>().
                RegisterSingleton<LoggingService, ILoggingService>().
                RegisterSingleton<ManifestDecryptionService, IManifestDecryptionService>().
                RegisterSingleton<RemoteCalibrationService, IRemoteCalibrationService>().
                RegisterSingleton<RemoteFeedbackService, IRemoteFeedbackService>().
                RegisterSingleton<RemoteMeasurementBundleService, IRemoteMeasurementBundleService>().
                RegisterSingleton<RemoteScoringBundleService, IRemoteScoringBundleService>().
                RegisterSingleton<ResourceService, IResourceService>().
                RegisterSingleton<SerializationService, ISerializationService>().
                RegisterSingleton<SdkControlManagement, ISdkControlManagement>().
                RegisterSingleton<SpectrometerService, ISpectrometerService>().
                RegisterSingleton<TokenDecryptionService, ITokenDecryptionService>().
                RegisterSingleton<UnmonitoredApiService, IUnmonitoredApiService>().
                RegisterSingleton<UserService, IUserService>();
        }
    }
}
