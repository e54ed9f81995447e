using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Metadata;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Models.Contact;
using NIRS_brineLix_App.UX.Models.UseCase;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    /// <summary>
    /// The home screen: the compatible use cases as tiles; a tile opens its use case (the data
    /// collection campaigns for a data collection use case, else its results).
    /// </summary>
    public class HomeViewModel : ViewModelBase
    {
        private readonly IUseCaseManager _useCaseManager;
        private readonly IMetadataManager _metadataManager;

        private IEnumerable<UseCase> _useCases;
        private bool _isLoadingUseCases;
        private IDisposable _useCasesSubscription;
        private IDisposable _useCaseLoadingSubscription;

        public HomeViewModel(INavigationService navigationService, IThreadService threadService, IUseCaseManager useCaseManager,
            IMetadataManager metadataManager)
            : base(navigationService, threadService)
        {
            _useCaseManager = useCaseManager;
            _metadataManager = metadataManager;

            ShowHomeButton = false;
            Title = AppResources.Home;
            // The view draws the tiles present at construction, so the list is never null.
            _useCases = _useCaseManager.CompatibleUseCases.Value ?? Enumerable.Empty<UseCase>();

            LoadUseCasesCommand = new AppCommand(async () => await ExecuteLoadUseCasesCommand(), () => !IsLoadingUseCases);
            NavigateCommand = new AppCommand<UseCase>(async useCase => await ExecuteNavigateCommand(useCase));
            NavigateToContactCommand = new AppCommand(async () => await _navigationService.NavigateTo<ContactViewModel>(new ContactPresets(ContactCategory.GeneralFeedback)));

            _useCasesSubscription = _useCaseManager.CompatibleUseCases.Subscribe(useCases => UseCases = useCases ?? Enumerable.Empty<UseCase>());
            _useCaseLoadingSubscription = _useCaseManager.UseCaseLoadingEvent.Subscribe(useCaseLoading => IsLoadingUseCases = useCaseLoading is IUseCaseManager.UseCaseLoading.Started);
        }

        public override void Terminate()
        {
            _useCasesSubscription?.Dispose();
            _useCaseLoadingSubscription?.Dispose();
        }

        public IEnumerable<UseCase> UseCases
        {
            get => _useCases;
            set => SetProperty(ref _useCases, value);
        }

        public bool IsLoadingUseCases
        {
            get => _isLoadingUseCases;
            set => SetPropertyAndRefreshCommands(ref _isLoadingUseCases, value);
        }

        public IAppCommand LoadUseCasesCommand { get; }

        private Task ExecuteLoadUseCasesCommand()
        {
            return _useCaseManager.LoadCompatibleUseCases(new UseCaseDataLoadingOptions
            {
                ShouldRefreshDisplayTemplates = true,
                ShouldRefreshPredefinedMetadataTemplates = true
            });
        }

        public IAppCommand NavigateCommand { get; }

        private Task ExecuteNavigateCommand(UseCase useCase)
        {
            _useCaseManager.SetCurrentUseCase(useCase);
            _metadataManager.SetPredefinedMetadataTemplate(_useCaseManager.GetPredefinedMetadataTemplate(useCase) ?? PredefinedMetadataTemplate.Empty);

            return useCase.IsDataCollectionUseCase
                ? _navigationService.NavigateTo<DataCollectionCampaignsViewModel>()
                : _navigationService.NavigateTo<UseCaseResultsViewModel>();
        }

        public IAppCommand NavigateToContactCommand { get; }
    }
}
