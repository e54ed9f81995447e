/*
 * Exposes per-user app settings as properties that read and write through the repository, keyed by
 * the user manager's current user, and each read passes a fallback value. Two settings also drive
 * live services: the geolocator flag starts or cancels location detection, and API timeouts are
 * pushed to the API service. ApplySettings pushes both stored values to those services, while
 * RevokeSettings only stops location detection. Setting auto acquisition raises
 * AutoAcquisitionEnabled or AutoAcquisitionDisabled.
 */
using System;
using JetBrains.Annotations;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.UX.Helpers.Geolocation;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_App.UX.Constants;
using NIRS_brineLix_App.Repositories.UserSettings;
using NIRS_brineLix_App.Models.Http;
using NIRS_brineLix_App.Models.Time;
using NIRS_brineLix_App.Models.Measurement;

namespace NIRS_brineLix_App.UX.Helpers.UserSettings
{
    public class UserAppSettingsManager : IUserAppSettingsManager
    {
        readonly IApiService _apiService;
        readonly IGeolocator _geolocator;
        readonly IUserAppSettingsRepository _userAppSettingsRepository;
        /// <summary>
        /// Every accessor reads CurrentUser at call time, so the same property can return different
        /// values after the user changes.
        /// </summary>
        readonly IUserManager _userManager;

        public UserAppSettingsManager([NotNull] IApiService apiService, [NotNull] IGeolocator geolocator, [NotNull] IUserAppSettingsRepository userAppSettingsRepository,
                                      [NotNull] IUserManager userManager)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));
            Preconditions.ThrowIfNull(geolocator, nameof(geolocator));
            Preconditions.ThrowIfNull(userAppSettingsRepository, nameof(userAppSettingsRepository));
            Preconditions.ThrowIfNull(userManager, nameof(userManager));

            _apiService = apiService;
            _geolocator = geolocator;
            _userAppSettingsRepository = userAppSettingsRepository;
            _userManager = userManager;
        }

        public event EventHandler AutoAcquisitionEnabled;

        public event EventHandler AutoAcquisitionDisabled;

        public bool ShowSpectraWithWavelength
        {
            // Passes false as the fallback; most booleans here do the same, while the geolocator
            // flag passes true and the pop-up flags use presets.
            get => _userAppSettingsRepository.IsShowSpectraWithWavelength(_userManager.CurrentUser, false);
            set => _userAppSettingsRepository.SetShowSpectraWithWavelength(value, _userManager.CurrentUser);
        }

        public bool IsGeolocatorActive
        {
            get => _userAppSettingsRepository.IsGeolocatorActive(_userManager.CurrentUser, true);
            set
            {
                // Stores first, then starts or cancels detection; setting the same value again
                // repeats that call.
                _userAppSettingsRepository.SetIsGeolocatorActive(value, _userManager.CurrentUser);
                SetGeolocationLoading(value);
            }
        }

        void SetGeolocationLoading(bool shouldLoad)
        {
            if (shouldLoad)
            {
                _geolocator.StartLocationDetection();
            }
            else
            {
                _geolocator.CancelLocationDetection();
            }
        }

        public bool IsAutoAcquisitionEnabled
        {
            get => _userAppSettingsRepository.IsAutoAcquisitionEnabled(_userManager.CurrentUser, false);
            set
            {
                // The value is stored before either event fires, so handlers that read
                // IsAutoAcquisitionEnabled see the new value. An event is raised on every set,
                // even when the value has not changed.
                _userAppSettingsRepository.SetAutoAcquisionEnabled(value, _userManager.CurrentUser);
                if (value)
                {
                    AutoAcquisitionEnabled?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    AutoAcquisitionDisabled?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public AutoMeasurementSettings AutoAcquisitionSettings
        {
            get
            {
                AutoMeasurementSettings settings = _userAppSettingsRepository.GetAutoAcquisitionSettings(_userManager.CurrentUser, Presets.AutoAcquisitionSettingsPreset);
                // Intervals below the lower threshold are raised to it. For example, with a
                // threshold of 10 and a stored 3, the settings are returned with 10. Only the
                // returned object changes; the stored value is not rewritten.
                if (settings.MeasurementIntervalInSeconds < Settings.AutoAcquisitionMeasurementIntervalLowerThresholdInSeconds)
                {
                    settings.MeasurementIntervalInSeconds = Settings.AutoAcquisitionMeasurementIntervalLowerThresholdInSeconds;
                }
                return settings;
            }
            // Stored as given, without clamping; the clamp is applied again on the next read.
            set => _userAppSettingsRepository.SetAutoAcquisitionSettings(value, _userManager.CurrentUser);
        }

        public bool DisconnectSpectrometerOnSleep
        {
            get => _userAppSettingsRepository.IsDisconnectSpectrometerOnSleep(_userManager.CurrentUser, false);
            set => _userAppSettingsRepository.SetDisconnectSpectrometerOnSleep(value, _userManager.CurrentUser);
        }

        public bool ShouldClickOutside
        {
            get => _userAppSettingsRepository.GetCloseClickOutsidePopUp(_userManager.CurrentUser, Presets.ShouldCloseClickOutside);
            set => _userAppSettingsRepository.SetCloseClickOutsidePopUp(value, _userManager.CurrentUser);
        }

        public bool ShouldCloseAfterTime
        {
            get => _userAppSettingsRepository.GetCloseAfterTimePopUp(_userManager.CurrentUser, Presets.ShouldCloseAfterTime);
            set => _userAppSettingsRepository.SetCloseAfterTimePopUp(value, _userManager.CurrentUser);
        }

        public TimeSpan TimeAfterPopUpCloses
        {
            get => _userAppSettingsRepository.GetTimeAfterPopUpCloses(_userManager.CurrentUser, Presets.TimeAfterPopUpCloses);
            set => _userAppSettingsRepository.SetTimeAfterPopUpCloses(value, _userManager.CurrentUser);
        }

        public bool ReconnectSpectrometerOnResume
        {
            get => _userAppSettingsRepository.IsReconnectSpectrometerOnResume(_userManager.CurrentUser, false);
            set => _userAppSettingsRepository.SetReconnectSpectrometerOnResume(value, _userManager.CurrentUser);
        }

        public HttpTimeouts ApiTimeouts
        {
            get => _userAppSettingsRepository.GetApiTimeouts(_userManager.CurrentUser, Presets.TimeoutPreset);
            set
            {
                // Persists the timeouts, then applies them to the API service at once.
                _userAppSettingsRepository.SetApiTimeouts(value, _userManager.CurrentUser);
                SetApiTimeouts(value);
            }
        }

        void SetApiTimeouts(HttpTimeouts timeouts)
        {
            _apiService.Timeouts = timeouts;
        }

        public Hours CalibrationRecommendationTimeSpan
        {
            get => _userAppSettingsRepository.GetCalibrationRecommendationTimeSpan(_userManager.CurrentUser, Presets.CalibrationRecommendationTimeSpanPreset);
            set => _userAppSettingsRepository.SetCalibrationRecommendationTimeSpan(value, _userManager.CurrentUser);
        }

        /// <summary>
        /// Reads the stored values for the current user and pushes them to the API service and the
        /// geolocator, starting detection when the flag is true.
        /// </summary>
        public void ApplySettings()
        {
            SetApiTimeouts(ApiTimeouts);
            SetGeolocationLoading(IsGeolocatorActive);
        }

        public void RevokeSettings()
        {
            // The stored geolocator flag and the API timeouts are left unchanged.
            SetGeolocationLoading(false);
        }
    }
}
