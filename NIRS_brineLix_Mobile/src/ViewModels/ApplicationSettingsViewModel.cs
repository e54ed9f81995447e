/*
 * Lists all use cases on the settings screen and opens the details page for the one the user
 * selects. The list is a snapshot of AllUseCases taken in the constructor, and nothing here
 * subscribes to later changes. SelectedUseCase holds the selection that OpenUseCaseCommand reads.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;
using NIRS_brineLix_Mobile.Views;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class ApplicationSettingsViewModel : ViewModelBase
    {
        public ApplicationSettingsViewModel(
            INavigationService navigationService,
            IThreadService threadService,
            IUseCaseManager useCaseManager
        ) : base(navigationService, threadService)
        {
            Title = AppResources.Settings;
            // Reads the current Value once and assigns the backing field directly.
            _useCases = useCaseManager.AllUseCases.Value;
            NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
            OpenUseCaseCommand = new AppCommand(async () => await ExecuteOpenUseCaseCommand());
        }

        private ReadOnlyCollection<UseCase> _useCases;

        public ReadOnlyCollection<UseCase> UseCases 
        {
            get => _useCases;
            set => SetProperty(ref _useCases, value);
        }

        private UseCase _selectedUseCase;

        public UseCase SelectedUseCase
        {
            get => _selectedUseCase;
            set => SetProperty(ref _selectedUseCase, value);
        }

        public IAppCommand NavigateBackCommand { get; }

        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }
        
        public IAppCommand OpenUseCaseCommand { get; }

        private async Task ExecuteOpenUseCaseCommand()
        {
            // The selection is copied before awaiting navigation and cleared afterwards. The
            // details page gets the item that was selected when the command ran, and no item stays
            // selected on return.
            var selectedUseCase = SelectedUseCase;
            await _navigationService.NavigateTo<ApplicationSettingDetailsViewModel>(selectedUseCase);
            SelectedUseCase = null;
        }
    }
}
