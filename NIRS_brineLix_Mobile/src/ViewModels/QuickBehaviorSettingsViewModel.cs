/*
 * Edits three pop-up behaviour settings and writes each change straight through to the user app
 * settings manager, with no separate save step. The close delay is held as a number of seconds for
 * the view and converted to and from the manager's TimeSpan.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class QuickBehaviorSettingsViewModel : ViewModelBase
    {

		// Private variables

		private readonly IUserAppSettingsManager _userAppSettingsManager;
            
        private bool _shouldClickOutside;
        private bool _shouldCloseAfterTime;
        private double _timeAfterPopUpCloses;
        
        
        
        // Constructor

        public QuickBehaviorSettingsViewModel(INavigationService navigationService, IThreadService threadService, IUserAppSettingsManager userAppSettingsManager) : base(navigationService, threadService)
		{
            _userAppSettingsManager = userAppSettingsManager;

            Title = AppResources.Settings;

            // The fields are seeded directly rather than through the setters, so loading the
            // current values does not write them back to the manager.
            _shouldClickOutside = _userAppSettingsManager.ShouldClickOutside;
            _shouldCloseAfterTime = _userAppSettingsManager.ShouldCloseAfterTime;
            // Converts the TimeSpan to seconds and keeps the fractional part: a stored delay of
            // 1.5 seconds shows as 1.5.
            _timeAfterPopUpCloses = _userAppSettingsManager.TimeAfterPopUpCloses.TotalSeconds;

            NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
        }

        
        
        // Properties
        
        public bool ShouldClickOutside
        {
            get => _shouldClickOutside;
            // The callback passed to SetProperty is what pushes the new value to the manager; the
            // field alone is not persisted.
            set => SetProperty(ref _shouldClickOutside, value, () => {
                _userAppSettingsManager.ShouldClickOutside = value;
            });
        }

        public bool ShouldCloseAfterTime
        {
            get => _shouldCloseAfterTime;
            set => SetProperty(ref _shouldCloseAfterTime, value, () => {
                _userAppSettingsManager.ShouldCloseAfterTime = value;
            });
        }

        public double TimeAfterPopUpCloses
        {
            get => _timeAfterPopUpCloses;
            set => SetProperty(ref _timeAfterPopUpCloses, value, () => {
                // Converts back from seconds: a value of 4 becomes a four-second TimeSpan, and 0.5
                // becomes half a second.
                _userAppSettingsManager.TimeAfterPopUpCloses = TimeSpan.FromSeconds(value);
            });
        }



        // Commands

        public IAppCommand NavigateBackCommand { get; }

        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }
    }
}
