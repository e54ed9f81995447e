/*
 * Reads and writes per-user app settings in the preferences store, with each setting under its own
 * fixed string key that its getter and setter must share. Simple values are passed straight
 * through Load and Store, with the caller's default handed to Load. The auto acquisition settings
 * and API timeouts are stored as serialized strings; their getters fall back to the caller's
 * default when the result is null or when any exception occurs, and exceptions are logged. Time
 * values are converted for storage: Hours as its Value, and TimeSpan as whole seconds in an int.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using NIRS_brineLix_App.Models.Http;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Time;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brineLix_App.Services.Serialization;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.Preferences;

namespace NIRS_brineLix_App.Repositories.UserSettings
{
    using User = NIRS_brineLix_App.Models.User.User;
    public class UserAppSettingsRepository : IUserAppSettingsRepository
    {
        private readonly ILoggingService _loggingService;
        private readonly ISerializationService _serializationService;
        private readonly IPreferences _preferences;

        public UserAppSettingsRepository(ILoggingService loggingService, ISerializationService serializationService, IPreferences preferences)
        {
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));
            Preconditions.ThrowIfNull(serializationService, nameof(serializationService));
            Preconditions.ThrowIfNull(preferences, nameof(preferences));

            _loggingService = loggingService;
            _serializationService = serializationService;
            _preferences = preferences;
        }

        /// <summary>
        /// The caller supplies the default for each read instead of the repository holding one. The
        /// setter below writes the same "ShowWavelength" key.
        /// </summary>
        public bool IsShowSpectraWithWavelength(User user, bool defaultValue)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            return _preferences.Load("ShowWavelength", defaultValue, user);
        }

        public void SetShowSpectraWithWavelength(bool show, User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            _preferences.Store("ShowWavelength", show, user);
        }

        public bool IsGeolocatorActive(User user, bool defaultValue)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            return _preferences.Load("IsGeolocatorActive", defaultValue, user);
        }

        public void SetIsGeolocatorActive(bool isActive, User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            _preferences.Store("IsGeolocatorActive", isActive, user);
        }

        public bool IsAutoAcquisitionEnabled(User user, bool defaultValue)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            return _preferences.Load("IsAutoAcquisitionEnabled", defaultValue, user);
        }

        /// <summary>
        /// Writes the "IsAutoAcquisitionEnabled" key read by IsAutoAcquisitionEnabled, so the two
        /// must keep the same string.
        /// </summary>
        public void SetAutoAcquisionEnabled(bool enabled, User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            _preferences.Store("IsAutoAcquisitionEnabled", enabled, user);
        }

        /// <summary>
        /// The attribute holds because every path returns either a non-null deserialized object or
        /// defaultValue itself.
        /// </summary>
        [return: NotNullIfNotNull("defaultValue")]
        public AutoMeasurementSettings? GetAutoAcquisitionSettings(User user, AutoMeasurementSettings? defaultValue)
        {
            Preconditions.ThrowIfNull(user, nameof(user));

            try
            {
                // When nothing is stored, an empty string is loaded. Whether Deserialize then
                // returns null or throws, the method ends with defaultValue.
                var settingsJson = _preferences.Load("AutoAcquisitionSettings", string.Empty, user);
                return _serializationService.Deserialize<AutoMeasurementSettings>(settingsJson) ?? defaultValue;
            }
            catch (Exception e)
            {
                _loggingService.LogError(e);
                return defaultValue;
            }
        }

        public void SetAutoAcquisitionSettings(AutoMeasurementSettings settings, User user)
        {
            Preconditions.ThrowIfNull(settings, nameof(settings));
            Preconditions.ThrowIfNull(user, nameof(user));

            // Stored as a serialized string under the key GetAutoAcquisitionSettings reads, so
            // both sides must use the same serializer.
            var settingsJson = _serializationService.Serialize(settings);
            _preferences.Store("AutoAcquisitionSettings", settingsJson, user);
        }

        public bool IsDisconnectSpectrometerOnSleep(User user, bool defaultValue)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            return _preferences.Load("DisconnectSpectrometerOnSleep", defaultValue, user);
        }

        public void SetDisconnectSpectrometerOnSleep(bool disconnect, User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            _preferences.Store("DisconnectSpectrometerOnSleep", disconnect, user);
        }

        public bool IsReconnectSpectrometerOnResume(User user, bool defaultValue)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            return _preferences.Load("ReconnectSpectrometerOnResume", defaultValue, user);
        }

        public void SetReconnectSpectrometerOnResume(bool reconnect, User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            _preferences.Store("ReconnectSpectrometerOnResume", reconnect, user);
        }

        [return: NotNullIfNotNull("defaultValue")]
        public HttpTimeouts? GetApiTimeouts(User user, HttpTimeouts? defaultValue)
        {
            Preconditions.ThrowIfNull(user, nameof(user));

            try
            {
                var settingsJson = _preferences.Load("ApiTimeouts", string.Empty, user);
                // Same fallback as the auto acquisition settings: a null result or an exception
                // yields defaultValue.
                return _serializationService.Deserialize<HttpTimeouts>(settingsJson) ?? defaultValue;
            }
            catch (Exception e)
            {
                _loggingService.LogError(e);
                return defaultValue;
            }
        }

        public void SetApiTimeouts(HttpTimeouts settings, User user)
        {
            Preconditions.ThrowIfNull(settings, nameof(settings));
            Preconditions.ThrowIfNull(user, nameof(user));

            var settingsJson = _serializationService.Serialize(settings);
            // Overwrites the previous timeouts completely; individual fields are not merged.
            _preferences.Store("ApiTimeouts", settingsJson, user);
        }

        public Hours GetCalibrationRecommendationTimeSpan(User user, Hours defaultValue)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            // Only Hours.Value is persisted and a new Hours is built on read. For example, with
            // nothing stored and a default of Hours(24), Load returns 24 and Hours(24) is
            // returned.
            return new Hours(_preferences.Load("CalibrationRecommendationTimeSpan", defaultValue.Value, user));
        }

        public void SetCalibrationRecommendationTimeSpan(Hours timeSpan, User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            _preferences.Store("CalibrationRecommendationTimeSpan", timeSpan.Value, user);
        }

        /// <summary>
        /// Writes the "ShouldCloseClickOutside" key that GetCloseClickOutsidePopUp reads.
        /// </summary>
        public void SetCloseClickOutsidePopUp(bool closeClickOutside, User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            _preferences.Store("ShouldCloseClickOutside", closeClickOutside, user);
        }

        public bool GetCloseClickOutsidePopUp(User user, bool defaultValue)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            return _preferences.Load("ShouldCloseClickOutside", defaultValue, user);
        }

        public bool GetCloseAfterTimePopUp(User user, bool defaultValue)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            return _preferences.Load("ShouldCloseAfterTime", defaultValue, user);
        }

        /// <summary>
        /// Writes the "ShouldCloseAfterTime" key that GetCloseAfterTimePopUp reads.
        /// </summary>
        public void SetCloseAfterTimePopUp(bool closeAfterTime, User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            _preferences.Store("ShouldCloseAfterTime", closeAfterTime, user);
        }

        public TimeSpan GetTimeAfterPopUpCloses(User user, TimeSpan defaultValue)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            // The stored value is an int count of seconds, so the default is truncated too. For
            // example, a default of 90.7 seconds is passed to Load as 90, and with nothing stored
            // the result is 90 seconds.
            return TimeSpan.FromSeconds(_preferences.Load("TimeAfterPopUpCloses", (int)defaultValue.TotalSeconds, user));
        }

        public void SetTimeAfterPopUpCloses(TimeSpan time, User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            // Truncation drops fractions here as well. For example, 2.9 seconds is stored as 2 and
            // read back as a 2-second TimeSpan.
            _preferences.Store("TimeAfterPopUpCloses", (int)time.TotalSeconds, user);
        }
    }
}
