/*
 * Edits the automatic-acquisition settings: the enabled flag, the start delay, the measurement
 * interval and the total duration. Values are read from the user settings manager once in the
 * constructor and edited in memory. Only the save command writes them back, after validating
 * interval and duration when acquisition is enabled. Cancel just navigates back and drops the
 * edits.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Constants;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Models.Time;
using NIRS_brineLix_Mobile.Models.Validation;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.Services.Validation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class DataCollectionSettingsViewModel : ViewModelBase
    {
        private readonly IUserAppSettingsManager _userAppSettingsManager;
        private readonly IValidatableObjectHandler _validatableObjectHandler;
        private bool _isAutoAcquisitionEnabled;
        private TimeRange _startDelay;

        public DataCollectionSettingsViewModel(INavigationService navigationService, IThreadService threadService, IUserAppSettingsManager userAppSettingsManager, IValidatableObjectHandler validatableObjectHandler)
            : base(navigationService, threadService)
        {
            _userAppSettingsManager = userAppSettingsManager;
            _validatableObjectHandler = validatableObjectHandler;

            Title = AppResources.DataCollection;

            _isAutoAcquisitionEnabled = _userAppSettingsManager.IsAutoAcquisitionEnabled;
            // Times are stored in seconds and wrapped in TimeRange for editing; ToTotalSeconds
            // turns them back into seconds on save.
            _startDelay = new TimeRange(_userAppSettingsManager.AutoAcquisitionSettings.StartDelayInSeconds);

            MeasurementInterval = new RuleBasedValidatableObject<TimeRange>()
            {
                Value = new TimeRange(_userAppSettingsManager.AutoAcquisitionSettings.MeasurementIntervalInSeconds)
            };
            // The interval must be at least the configured lower threshold; if that threshold were
            // 10, an interval of 5 seconds would fail and one of 10 would pass.
            MeasurementInterval.AddValidationRule(new GreaterOrEqualRule<TimeRange>(new TimeRange(MeasurementIntervalLowerThreshold), string.Format(AppResources.AutoAcquisitionMinimumInterval, MeasurementIntervalLowerThreshold)));

            TotalDuration = new RuleBasedValidatableObject<TimeRange>()
            {
                Value = new TimeRange(_userAppSettingsManager.AutoAcquisitionSettings.TotalDurationInSeconds)
            };
            // The total duration must be at least one second, so a zero duration is rejected.
            TotalDuration.AddValidationRule(new GreaterOrEqualRule<TimeRange>(new TimeRange(1), string.Format(AppResources.AutoAcquisitionMinimumDuration)));

            SaveCommand = new AppCommand(async () => await ExecuteSaveCommand());
            CancelCommand = new AppCommand(async () => await ExecuteCancelCommand());
        }

        #region Properties

        public bool IsAutoAcquisitionEnabled
        {
            get => _isAutoAcquisitionEnabled;
            set => SetProperty(ref _isAutoAcquisitionEnabled, value);
        }

        public TimeRange StartDelay
        {
            get => _startDelay;
            set => SetProperty(ref _startDelay, value);
        }

        /// <summary>
        /// Read from the app-wide Settings constants on each access; the interval rule's message in
        /// the constructor formats this same value.
        /// </summary>
        public int MeasurementIntervalLowerThreshold => Settings.AutoAcquisitionMeasurementIntervalLowerThresholdInSeconds;

        public IRuleBasedValidatableObject<TimeRange> MeasurementInterval { get; }

        public IRuleBasedValidatableObject<TimeRange> TotalDuration { get; }

        #endregion

        #region Commands

        public IAppCommand SaveCommand { get; }
        private async Task ExecuteSaveCommand()
        {
            // When acquisition is disabled, validation is skipped and the stored timing values are
            // left as they were, so only the enabled flag changes.
            if (IsAutoAcquisitionEnabled)
            {
                // A false result stops the save before anything is written and keeps the user on
                // this page. The interval is checked first, so when both values are invalid only
                // the interval's dialog appears.
                if (!await _validatableObjectHandler.ShowDialogIfInvalid(MeasurementInterval))
                {
                    return;
                }

                if (!await _validatableObjectHandler.ShowDialogIfInvalid(TotalDuration))
                {
                    return;
                }

                // A new settings object replaces the old one as a whole; the start delay has no
                // validation rule and is saved as entered.
                _userAppSettingsManager.AutoAcquisitionSettings = new AutoMeasurementSettings()
                {
                    MeasurementIntervalInSeconds = MeasurementInterval.Value.ToTotalSeconds(),
                    StartDelayInSeconds = StartDelay.ToTotalSeconds(),
                    TotalDurationInSeconds = TotalDuration.Value.ToTotalSeconds()
                };
            }

            _userAppSettingsManager.IsAutoAcquisitionEnabled = IsAutoAcquisitionEnabled;

            await _navigationService.NavigateBack();
        }

        public IAppCommand CancelCommand { get; }
        private async Task ExecuteCancelCommand()
        {
            await _navigationService.NavigateBack();
        }

        #endregion
    }
}
