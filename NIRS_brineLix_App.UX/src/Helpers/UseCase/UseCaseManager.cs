/*
 * Loads the use cases available for the current user and active spectrometer and publishes them as
 * observable state: all known use cases, the compatible ones and the chosen current one. A load
 * takes a context of device, user, backend region and app identity, then, under a one-at-a-time
 * lock, tries the online loader and stores its result locally. If the offline checker accepts the
 * error, the local loader is used instead. Success fills both lists and registers each compatible
 * use case's scorer manifest, while any failure empties them. Started, Succeeded and Failed
 * notices frame each load, and every change of active spectrometer starts a new one.
 */
namespace NIRS_brineLix_App.UX.Helpers.UseCase
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using NIRS_brineLix_App.Extensions;
    using NIRS_brineLix_App.Models.DisplayTemplate;
    using NIRS_brineLix_App.Models.FileSystem;
    using NIRS_brineLix_App.Models.Metadata.Predefined;
    using NIRS_brineLix_App.Models.Metadata.Predefined.Specialized;
    using NIRS_brineLix_App.Models.Observable;
    using NIRS_brineLix_App.Models.Scorer;
    using NIRS_brineLix_App.Models.UseCase;
    using NIRS_brineLix_App.UX.Constants;
    using NIRS_brineLix_App.UX.Events.Spectrometer;
    using NIRS_brineLix_App.UX.Helpers.Backend;
    using NIRS_brineLix_App.UX.Helpers.Exception;
    using NIRS_brineLix_App.UX.Helpers.Scorer;
    using NIRS_brineLix_App.UX.Helpers.Spectrometer;
    using NIRS_brineLix_App.UX.Helpers.User;
    using NIRS_brineLix_App.UX.Models.UseCase;
    using NIRS_brineLix_App.UX.Services.Offline;

    public class UseCaseManager : Cache, IUseCaseManager
    {
        /// <summary>
        /// Shared empty list used as the starting value, after a failed load and by ClearCache.
        /// </summary>
        private static readonly ReadOnlyCollection<UseCase> s_emptyUseCaseCollection = new ReadOnlyCollection<UseCase>(Array.Empty<UseCase>());

        private readonly IAppRegistrator _appRegistrator;
        private readonly IBackendHelper _backendHelper;
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly IOfflineProcessingChecker _offlineProcessingChecker;
        private readonly IScorerProvider _scorerProvider;
        private readonly IUseCaseDataLoader _useCaseDataLoader;
        private readonly IUseCaseDataLocalLoader _useCaseDataLocalLoader;
        private readonly IUseCaseDataLocalStorer _useCaseDataLocalStorer;
        private readonly IUserManager _userManager;

        /// <summary>
        /// Exposed read-only through the properties below; _allUseCases also keeps use cases found
        /// with earlier devices, as SetUseCasesOnSuccess shows.
        /// </summary>
        private readonly StateSubject<ReadOnlyCollection<UseCase>> _allUseCases = new StateSubject<ReadOnlyCollection<UseCase>>(s_emptyUseCaseCollection);
        private readonly StateSubject<ReadOnlyCollection<UseCase>> _compatibleUseCases = new StateSubject<ReadOnlyCollection<UseCase>>(s_emptyUseCaseCollection);
        private readonly StateSubject<UseCase> _currentUseCase = new StateSubject<UseCase>(null);
        /// <summary>
        /// Lets only one load run at a time; a second call waits until the first has published its
        /// result.
        /// </summary>
        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);
        private readonly ReplayLatestSubject<IUseCaseManager.UseCaseLoading> _useCaseLoadingEvent = new ReplayLatestSubject<IUseCaseManager.UseCaseLoading>();

        /// <summary>
        /// Data of the latest successful load. It is handed back to the online loader and read by
        /// the picture, template and scorer lookups, and it is null before any load, after a failed
        /// one and after ClearCache.
        /// </summary>
        private UseCaseData _useCaseData;

        public UseCaseManager(IAppRegistrator appRegistrator, IBackendHelper backendHelper, IConnectedSpectrometerManager connectedSpectrometerManager, IExceptionHelper exceptionHelper, IOfflineProcessingChecker offlineProcessingChecker, IScorerProvider scorerProvider, IUseCaseDataLoader useCaseDataLoader, IUseCaseDataLocalLoader useCaseDataLocalLoader, IUseCaseDataLocalStorer useCaseDataLocalStorer, IUserManager userManager)
            : base (userManager)
        {
            Preconditions.ThrowIfNull(appRegistrator, nameof(appRegistrator));
            Preconditions.ThrowIfNull(backendHelper, nameof(backendHelper));
            Preconditions.ThrowIfNull(connectedSpectrometerManager, nameof(connectedSpectrometerManager));
            Preconditions.ThrowIfNull(exceptionHelper, nameof(exceptionHelper));
            Preconditions.ThrowIfNull(useCaseDataLocalLoader, nameof(useCaseDataLocalLoader));
            Preconditions.ThrowIfNull(useCaseDataLocalStorer, nameof(useCaseDataLocalStorer));
            Preconditions.ThrowIfNull(useCaseDataLoader, nameof(useCaseDataLoader));
            Preconditions.ThrowIfNull(offlineProcessingChecker, nameof(offlineProcessingChecker));
            Preconditions.ThrowIfNull(scorerProvider, nameof(scorerProvider));
            Preconditions.ThrowIfNull(userManager, nameof(userManager));

            _appRegistrator = appRegistrator;
            _backendHelper = backendHelper;
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _exceptionHelper = exceptionHelper;
            _offlineProcessingChecker = offlineProcessingChecker;
            _scorerProvider = scorerProvider;
            _useCaseDataLocalLoader = useCaseDataLocalLoader;
            _useCaseDataLocalStorer = useCaseDataLocalStorer;
            _useCaseDataLoader = useCaseDataLoader;
            _userManager = userManager;

            // The handler is an async lambda, so the event returns before loading ends; errors are
            // caught inside LoadCompatibleUseCases.
            _connectedSpectrometerManager.ActiveSpectrometerChanged += async (object sender, ActiveSpectrometerChangedEventArgs e) =>
                {
                    await LoadCompatibleUseCases(new UseCaseDataLoadingOptions
                                                     {
                                                         ShouldRefreshDisplayTemplates = true,
                                                         ShouldRefreshPredefinedMetadataTemplates = true
                                                     });
                };
        }
        
        public IReplayLatestObservable<IUseCaseManager.UseCaseLoading> UseCaseLoadingEvent
            => _useCaseLoadingEvent.AsReplayLatestObservable();

        public IObservableState<ReadOnlyCollection<UseCase>> AllUseCases
            => _allUseCases.AsObservableState();

        public IObservableState<ReadOnlyCollection<UseCase>> CompatibleUseCases
            => _compatibleUseCases.AsObservableState();
                
        public IObservableState<UseCase> CurrentUseCase
            => _currentUseCase.AsObservableState();

        public async Task LoadCompatibleUseCases(UseCaseDataLoadingOptions options)
        {
            // Without a user nothing is loaded and no loading event is raised, so the lists keep
            // their previous values. Checked before the context is built, which refuses a null user.
            if (_userManager.CurrentUser == null)
            {
                return;
            }

            // The context is taken before waiting on the lock, so a queued load uses the device
            // and user current at call time, not at lock entry.
            UseCaseDataLoadingContext context = GetContext();

            await _lock.WaitAsync();

            try
            {
                InformAboutStartOfLoading();

                // An exception from loading, storing or scorer registration reaches the catch
                // below, so a failed registration replaces lists already set here with empty ones.
                SetUseCasesOnSuccess(await Load(options, context));

                // Each use case's scorer manifest, downloaded or cached, goes to the scorer
                // provider, so bundles of that use case can be scored offline.
                foreach (UseCase useCase in _compatibleUseCases.Value)
                    await _scorerProvider.Register(useCase.UseCaseIdentity, GetScorerManifest(useCase));
                
                InformAboutSuccessOfLoading();
            }
            catch (Exception ex)
            {
                // Awaited while the lock is still held, so later loads wait for this call to
                // return.
                await _exceptionHelper.LogExceptionAndShowDialog(ex, nameof(LoadCompatibleUseCases));

                SetUseCasesOnFail();
                
                InformAboutFailOfLoading(ex);
            }
            finally
            {
                // Released in finally so a failing load does not block later ones.
                _lock.Release();
            }
        }
        
        private UseCaseDataLoadingContext GetContext() =>
            new UseCaseDataLoadingContext(
                _connectedSpectrometerManager.ActiveSpectrometer,
                _userManager.CurrentUser,
                _backendHelper.CurrentBackendRegion,
                _appRegistrator.AppIdentity);
        
        private void InformAboutStartOfLoading() =>
            _useCaseLoadingEvent.OnNext(new IUseCaseManager.UseCaseLoading.Started());
        
        private async Task<UseCaseDataLocalLoadingResult> Load(UseCaseDataLoadingOptions options, UseCaseDataLoadingContext context)
        {
            try
            {
                // The previously loaded data is passed along, and the online result goes to the
                // local storer before it is returned.
                UseCaseDataLoadingResult result = await _useCaseDataLoader.Load(options, context, _useCaseData);

                _useCaseDataLocalStorer.Store(result);

                return result;
            }
            catch (Exception e) when (_offlineProcessingChecker.HandleOffline(e))
            {
                // Reached only when HandleOffline returns true for the error; any other error
                // propagates to LoadCompatibleUseCases.
                return await _useCaseDataLocalLoader.Load(context);
            }
        }
        
        private void SetUseCasesOnSuccess(UseCaseDataLocalLoadingResult result)
        {
            // Stored first so the lookups agree with the lists set below.
            _useCaseData = result.Data;

            // Without a device both lists are the loaded set. With one, the compatible list is the
            // loaded set, while Union puts the loaded items first and then the earlier ones not
            // already present, so a previous {A, B} and a loaded {B, C} give all {B, C, A} and
            // compatible {B, C}.
            if (result.Context.Spectrometer == null)
            {
                List<UseCase> mergedCollection = CreateListWithDataCollectionAtEnd(result.Data.UseCases);
                
                _allUseCases.SetValue(new ReadOnlyCollection<UseCase>(mergedCollection));
                _compatibleUseCases.SetValue(new ReadOnlyCollection<UseCase>(mergedCollection));
            }
            else
            {
                _allUseCases.SetValue(new ReadOnlyCollection<UseCase>(CreateListWithDataCollectionAtEnd(result.Data.UseCases.Union(_allUseCases.Value))));
                _compatibleUseCases.SetValue(new ReadOnlyCollection<UseCase>(CreateListWithDataCollectionAtEnd(result.Data.UseCases)));
            }
        }

        /// <summary>
        /// Moves the first data-collection use case, if any, to the end and keeps the rest in
        /// order, so [D, A, B] with D as data collection becomes [A, B, D]; any further
        /// data-collection cases stay where they are.
        /// </summary>
        private static List<UseCase> CreateListWithDataCollectionAtEnd(IEnumerable<UseCase> useCases)
        {
            List<UseCase> list = useCases.ToList();

            int index = list.FindIndex(useCase => useCase.IsDataCollectionUseCase);

            if (index > -1)
            {
                UseCase item = list[index];

                list.RemoveAt(index);
                
                list.Add(item);
            }

            return list;
        }

        private void InformAboutSuccessOfLoading() =>
            _useCaseLoadingEvent.OnNext(new IUseCaseManager.UseCaseLoading.Succeeded(_allUseCases.Value, _compatibleUseCases.Value));
                
        /// <summary>
        /// Unlike ClearCache, this keeps the current use case.
        /// </summary>
        private void SetUseCasesOnFail()
        {
            _useCaseData = null;

            _allUseCases.SetValue(s_emptyUseCaseCollection);
            _compatibleUseCases.SetValue(s_emptyUseCaseCollection);
        }
        
        /// <summary>
        /// Reports the lists, already emptied, together with the exception.
        /// </summary>
        private void InformAboutFailOfLoading(Exception ex) =>
            _useCaseLoadingEvent.OnNext(new IUseCaseManager.UseCaseLoading.Failed(_allUseCases.Value, _compatibleUseCases.Value, ex));

        public bool IsUseCaseCompatible(UseCase useCase)
        {
            Preconditions.ThrowIfNull(useCase, nameof(useCase));

            // Matches by the use case's equality against the latest compatible list; after a
            // failed load or ClearCache it returns false.
            return _compatibleUseCases.Value.Contains(useCase);
        }
        
        public FilePath GetPictureFilePath(UseCase useCase)
        {
            Preconditions.ThrowIfNull(useCase, nameof(useCase));

            // Null when nothing is loaded or the key is absent; the template and manifest lookups
            // below behave the same.
            return _useCaseData?.PictureFilePaths.GetValueOrDefault(useCase.PictureBlobReference);
        }

        public DisplayTemplate GetDisplayTemplate(UseCase useCase)
        {
            Preconditions.ThrowIfNull(useCase, nameof(useCase));
            
            return _useCaseData?.DisplayTemplates.GetValueOrDefault(useCase.DisplayTemplateIdentity);
        }
        
        public IPredefinedMetadataTemplate GetPredefinedMetadataTemplate(UseCase useCase)
        {
            Preconditions.ThrowIfNull(useCase, nameof(useCase));
            
            // Data-collection use cases get a template built from the configured integration
            // times, even when no data is loaded.
            return useCase.IsDataCollectionUseCase
                       ? DataCollectionMetadataTemplate.Create(Settings.DataCollectionIntegrationTimes)
                       : _useCaseData?.PredefinedMetadataTemplates.GetValueOrDefault(useCase.PredefinedMetadataTemplateIdentity);
        }

        public ScorerManifest GetScorerManifest(UseCase useCase)
        {
            Preconditions.ThrowIfNull(useCase, nameof(useCase));

            // Keyed by the scorer info taken from the use case; LoadCompatibleUseCases registers
            // this result, which may be null.
            return _useCaseData?.ScorerManifests.GetValueOrDefault(useCase.ExtractScorerInfo());
        }
        
        public void SetCurrentUseCase(UseCase useCase)
        {
            // Not checked against the compatible list, and null clears the choice.
            _currentUseCase.SetValue(useCase);
        }

        /// <summary>
        /// Resets all cached state including the current use case, without raising a loading
        /// notice.
        /// </summary>
        public override void ClearCache()
        {
            _useCaseData = null;
            _allUseCases.SetValue(s_emptyUseCaseCollection);
            _compatibleUseCases.SetValue(s_emptyUseCaseCollection);
            _currentUseCase.SetValue(null);
        }
    }
}
