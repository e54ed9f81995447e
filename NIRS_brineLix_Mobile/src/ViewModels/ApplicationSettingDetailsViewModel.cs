/*
 * Shows the settings of one use case. The use case arrives as navigation data in Initialize and is
 * handed on unchanged when the user opens the quick behavior settings. The back command returns to
 * the previous page.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;
using NIRS_brineLix_Mobile.Views;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class ApplicationSettingDetailsViewModel : ViewModelBase
    {
        public ApplicationSettingDetailsViewModel(
            INavigationService navigationService,
            IThreadService threadService
        ) : base(navigationService, threadService)
        {
            Title = AppResources.ApplicationSetting;
            NavigateToQuickCommand = new AppCommand(async () => await ExecuteNavigateToQuickCommand());
            NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
        }

        public override void Initialize(object navigationData)
        {
            // Direct cast: the navigation data must be a UseCase or null, and any other type
            // throws InvalidCastException.
            UseCase = (UseCase) navigationData;
        }

        private UseCase _useCase;

        public UseCase UseCase 
        {
            get => _useCase;
            set => SetProperty(ref _useCase, value);
        }

        public IAppCommand NavigateToQuickCommand { get; }

        private async Task ExecuteNavigateToQuickCommand()
        {
            // Passes on the same UseCase received in Initialize, so the next page works on the use
            // case chosen in the list.
            await _navigationService.NavigateTo<QuickBehaviorSettingsViewModel>(UseCase);
        }
        
        public IAppCommand NavigateBackCommand { get; }

        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }
        
    }
}
