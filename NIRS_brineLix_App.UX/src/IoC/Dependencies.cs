/*
 * Wires the UX layer's factories, helpers, repositories and services into the container, each as a
 * class paired with the interface it is registered under. RegisterTo is the entry point: it passes
 * the four group methods to Apply on one builder. Each group is a fluent chain of
 * RegisterSingleton calls whose first type argument is the class and whose second is the
 * interface. Adding a type means appending a pair to the matching group and, if its namespace is
 * new, a using here.
 */
using NIRS_brineLix_App.IoC;
using NIRS_brineLix_App.Repositories.Metadata;
using NIRS_brineLix_App.Repositories.UserSettings;
using NIRS_brineLix_App.Services.Calibration;
using NIRS_brineLix_App.Services.Feedback;
using NIRS_brineLix_App.UX.Factories.Bundle;
using NIRS_brineLix_App.UX.Factories.Calibration;
using NIRS_brineLix_App.UX.Helpers.Api;
using NIRS_brineLix_App.UX.Helpers.AppLifecycle;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.Bundle;
using NIRS_brineLix_App.UX.Helpers.CalibrationReference;
using NIRS_brineLix_App.UX.Helpers.Contact;
using NIRS_brineLix_App.UX.Helpers.Cryptography;
using NIRS_brineLix_App.UX.Helpers.Culture;
using NIRS_brineLix_App.UX.Helpers.DevicePlatform;
using NIRS_brineLix_App.UX.Helpers.DisplayTemplate;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.Firmware;
using NIRS_brineLix_App.UX.Helpers.Geolocation;
using NIRS_brineLix_App.UX.Helpers.Hardware;
using NIRS_brineLix_App.UX.Helpers.Logoff;
using NIRS_brineLix_App.UX.Helpers.Logon;
using NIRS_brineLix_App.UX.Helpers.Measurement;
using NIRS_brineLix_App.UX.Helpers.Metadata;
using NIRS_brineLix_App.UX.Helpers.Scorer;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_App.UX.Repositories.Metadata;
using NIRS_brineLix_App.UX.Repositories.UserSettings;
using NIRS_brineLix_App.UX.Services.Calibration;
using NIRS_brineLix_App.UX.Services.Feedback;
using NIRS_brineLix_App.UX.Services.Offline;
using NIRS_brineLix_App.UX.Services.Sync;

namespace NIRS_brineLix_App.UX.IoC
{
    /// <summary>
    /// Fulfils IDependencies through its single RegisterTo method.
    /// </summary>
    public class Dependencies : IDependencies
    {
        public void RegisterTo(ContainerBuilder builder)
        {
            // The groups run in a fixed order: factories, helpers, repositories, services. Each
            // group method receives the same builder instance.
            builder
                .Apply(RegisterFactories)
                .Apply(RegisterHelpers)
                .Apply(RegisterRepositories)
                .Apply(RegisterServices);
        }

        /// <summary>
        /// Private, so factories are registered only as part of RegisterTo.
        /// </summary>
        private void RegisterFactories(ContainerBuilder builder)
        {
            // Each pair names the class first and the interface second.
            builder
                .RegisterSingleton<BundleFactory, IBundleFactory>()
                .RegisterSingleton<CalibrationHandlerFactory, ICalibrationHandlerFactory>()
                .RegisterSingleton<RemoteBundleServiceFactory, IRemoteBundleServiceFactory>();
        }

        /// <summary>
        /// Public, unlike the factory and repository groups, so code holding a Dependencies
        /// instance can register helpers on a builder without RegisterTo. Calling both on one
        /// builder would run these registrations twice.
        /// </summary>
        public void RegisterHelpers(ContainerBuilder builder)
        {
            // IUserManager is mapped to UserManager here, not to LegacyUserManager. Anything
            // resolving IUserManager from this container, such as a Cache subclass, therefore
            // subscribes to UserManager's CurrentUserChanged.
            builder
                .RegisterSingleton<ApiReachabilityAssembler, IApiReachabilityAssembler>()
                .RegisterSingleton<AppLifecycleHelper, IAppLifecycleHelper>()
                .RegisterSingleton<AppRegistrator, IAppRegistrator>()
                .RegisterSingleton<BackendHelper, IBackendHelper>()
                .RegisterSingleton<BundleHelper, IBundleHelper>()
                .RegisterSingleton<CalibrationReferenceHelper, ICalibrationReferenceHelper>()
                .RegisterSingleton<CampaignManager, ICampaignManager>()
                .RegisterSingleton<ConnectedSpectrometerManager, IConnectedSpectrometerManager>()
                .RegisterSingleton<ContactMetadataBuilder, IContactMetadataBuilder>()
                .RegisterSingleton<CultureHelper, ICultureHelper>()
                .RegisterSingleton<DevicePlatformHelper, IDevicePlatformHelper>()
                .RegisterSingleton<ErrorMessageCreator, IErrorMessageCreator>()
                .RegisterSingleton<ExceptionHelper, IExceptionHelper>()
                .RegisterSingleton<ExternalHardwareInfoFetcher, IExternalHardwareInfoFetcher>()
                .RegisterSingleton<FeedbackSender, IFeedbackSender>()
                .RegisterSingleton<FirmwareUpdateCheckContinuationFactory, IFirmwareUpdateCheckContinuationFactory>()
                .RegisterSingleton<FirmwareUpdateProcessHandler, IFirmwareUpdateProcessHandler>()
                .RegisterSingleton<Geolocator, IGeolocator>()
                .RegisterSingleton<KnownSpectrometerManager, IKnownSpectrometerManager>()
                .RegisterSingleton<LogoffProcessHandler, ILogoffProcessHandler>()
                .RegisterSingleton<LogonProcessHandler, ILogonProcessHandler>()
                .RegisterSingleton<MailPreparer, IMailPreparer>()
                .RegisterSingleton<ManifestDecryptor, IManifestDecryptor>()
                .RegisterSingleton<MeasurementHelper, IMeasurementHelper>()
                .RegisterSingleton<MetadataManager, IMetadataManager>()
                .RegisterSingleton<OfflineProcessingChecker, IOfflineProcessingChecker>()
                .RegisterSingleton<RawDisplayTemplatesParser, IRawDisplayTemplatesParser>()
                .RegisterSingleton<ScorerProvider, IScorerProvider>()
                .RegisterSingleton<SpectrometerConnectionProcessHandler, ISpectrometerConnectionProcessHandler>()
                .RegisterSingleton<SpectrometerConnector, ISpectrometerConnector>()
                .RegisterSingleton<SpectrometerSearcher, ISpectrometerSearcher>()
                .RegisterSingleton<UseCaseDataLoader, IUseCaseDataLoader>()
                .RegisterSingleton<UseCaseDataLocalLoader, IUseCaseDataLocalLoader>()
                .RegisterSingleton<UseCaseDataLocalStorer, IUseCaseDataLocalStorer>()
                .RegisterSingleton<UseCaseManager, IUseCaseManager>()
                .RegisterSingleton<UserManager, IUserManager>()
                .RegisterSingleton<UserAppSettingsManager, IUserAppSettingsManager>()
                .RegisterSingleton<UserSettingsManager, IUserSettingsManager>()
                .RegisterSingleton<WebsiteOpener, IWebsiteOpener>();
        }

        /// <summary>
        /// Private like RegisterFactories, so both repositories are registered only through
        /// RegisterTo.
        /// </summary>
        private void RegisterRepositories(ContainerBuilder builder)
        {
            builder
                .RegisterSingleton<CampaignRepository, ICampaignRepository>()
                .RegisterSingleton<UserSettingsRepository, IUserSettingsRepository>();
        }

        /// <summary>
        /// Public like RegisterHelpers, so the three services can also be registered on their own.
        /// </summary>
        public void RegisterServices(ContainerBuilder builder)
        {
            builder
                .RegisterSingleton<CalibrationService, ICalibrationService>()
                .RegisterSingleton<FeedbackService, IFeedbackService>()
                .RegisterSingleton<SyncService, ISyncService>();
        }
    }
}
