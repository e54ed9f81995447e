/*
 * Edits the API timeouts for GET, POST and DELETE requests, in seconds, and stores them in the
 * user settings. The constructor seeds one validatable editor per request kind from the stored
 * ApiTimeouts and gives each a lower and an upper range rule taken from Settings. Saving checks
 * the three editors in a fixed order and stops at the first invalid one. Only when all three pass
 * does it write a new HttpTimeouts object and navigate back. Cancelling navigates back without
 * writing anything.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Http;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Models.Validation;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.Services.Validation;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Constants;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    /// <summary>
    /// The page opens showing the values currently stored in the user settings, because each
    /// editor's Value is read from ApiTimeouts at construction.
    /// </summary>
    public class TimeoutSettingsViewModel : ViewModelBase
    {
        #region -------- Members --------

        private readonly IUserAppSettingsManager _userAppSettingsManager;
        private readonly IValidatableObjectHandler _validatableObjectHandler;

        #endregion


        #region -------- Constructor --------

        public TimeoutSettingsViewModel(
            INavigationService navigationService,
            IThreadService threadService,
            IUserAppSettingsManager userAppSettingsManager,
            IValidatableObjectHandler validatableObjectHandler)
            : base(navigationService, threadService)
        {
            _userAppSettingsManager = userAppSettingsManager;
            _validatableObjectHandler = validatableObjectHandler;

            // The title is the general settings title rather than a timeout-specific one.
            Title = AppResources.Settings;

            // Both rules on an editor carry the same message, formatted with the lower and upper
            // threshold, so a value outside the range on either side reports the whole allowed
            // range.
            GetTimeout = new RuleBasedValidatableObject<int>() { Value = _userAppSettingsManager.ApiTimeouts.GetTimeoutInSeconds };
            GetTimeout.AddValidationRule(new GreaterOrEqualRule<int>(GetTimeoutLowerThreshold, string.Format(AppResources.GetTimeoutRange, GetTimeoutLowerThreshold, GetTimeoutUpperThreshold)));
            GetTimeout.AddValidationRule(new LessOrEqualRule<int>(GetTimeoutUpperThreshold, string.Format(AppResources.GetTimeoutRange, GetTimeoutLowerThreshold, GetTimeoutUpperThreshold)));

            PostTimeout = new RuleBasedValidatableObject<int>() { Value = _userAppSettingsManager.ApiTimeouts.PostTimeoutInSeconds };
            PostTimeout.AddValidationRule(new GreaterOrEqualRule<int>(PostTimeoutLowerThreshold, string.Format(AppResources.PostTimeoutRange, PostTimeoutLowerThreshold, PostTimeoutUpperThreshold)));
            PostTimeout.AddValidationRule(new LessOrEqualRule<int>(PostTimeoutUpperThreshold, string.Format(AppResources.PostTimeoutRange, PostTimeoutLowerThreshold, PostTimeoutUpperThreshold)));

            DeleteTimeout = new RuleBasedValidatableObject<int>() { Value = _userAppSettingsManager.ApiTimeouts.DeleteTimeoutInSeconds };
            DeleteTimeout.AddValidationRule(new GreaterOrEqualRule<int>(DeleteTimeoutLowerThreshold, string.Format(AppResources.DeleteTimeoutRange, DeleteTimeoutLowerThreshold, DeleteTimeoutUpperThreshold)));
            DeleteTimeout.AddValidationRule(new LessOrEqualRule<int>(DeleteTimeoutUpperThreshold, string.Format(AppResources.DeleteTimeoutRange, DeleteTimeoutLowerThreshold, DeleteTimeoutUpperThreshold)));

            SaveCommand = new AppCommand(async () => await ExecuteSaveCommand());
            CancelCommand = new AppCommand(async () => await ExecuteCancelCommand());
        }

        #endregion


        #region -------- Properties --------

        /// <summary>
        /// Thresholds are read from Settings on every access. The rule messages, however, are
        /// formatted once in the constructor and keep the thresholds as they were then.
        /// </summary>
        public int GetTimeoutLowerThreshold => Settings.ApiGetTimeoutLowerThresholdInSeconds;

        public int GetTimeoutUpperThreshold => Settings.ApiGetTimeoutUpperThresholdInSeconds;

        /// <summary>
        /// User edits stay in this object's Value until Save copies them into the settings.
        /// </summary>
        public IRuleBasedValidatableObject<int> GetTimeout { get; }

        public int PostTimeoutLowerThreshold => Settings.ApiPostTimeoutLowerThresholdInSeconds;

        public int PostTimeoutUpperThreshold => Settings.ApiPostTimeoutUpperThresholdInSeconds;

        public IRuleBasedValidatableObject<int> PostTimeout { get; }

        public int DeleteTimeoutLowerThreshold => Settings.ApiDeleteTimeoutLowerThresholdInSeconds;

        public int DeleteTimeoutUpperThreshold => Settings.ApiDeleteTimeoutUpperThresholdInSeconds;

        public IRuleBasedValidatableObject<int> DeleteTimeout { get; }

        public IAppCommand SaveCommand { get; }

        public IAppCommand CancelCommand { get; }

        #endregion


        #region -------- Methods --------

        /// <summary>
        /// ShowDialogIfInvalid is treated as returning false for an invalid value, so only the
        /// first failing editor's dialog is shown and the later ones are not checked.
        /// </summary>
        private async Task ExecuteSaveCommand()
        {
            if (!await _validatableObjectHandler.ShowDialogIfInvalid(GetTimeout)) return;
            if (!await _validatableObjectHandler.ShowDialogIfInvalid(PostTimeout)) return;
            if (!await _validatableObjectHandler.ShowDialogIfInvalid(DeleteTimeout)) return;

            // The stored timeouts are replaced as one new object and only after all three checks
            // pass, so a partially valid edit never reaches the settings.
            _userAppSettingsManager.ApiTimeouts = new HttpTimeouts(GetTimeout.Value, PostTimeout.Value, PostTimeout.Value, DeleteTimeout.Value);

            await _navigationService.NavigateBack();
        }

        /// <summary>
        /// Edits made on the page are dropped with the view model, because nothing is written to
        /// the settings here.
        /// </summary>
        private Task ExecuteCancelCommand() => _navigationService.NavigateBack();

        #endregion
    }
}
