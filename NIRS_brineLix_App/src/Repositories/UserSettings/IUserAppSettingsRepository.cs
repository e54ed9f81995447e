/*
 * Holds app settings per user. Each getter takes the user and a default value, and each setter
 * takes the new value and the user. The settings cover spectrum display, geolocation, automatic
 * acquisition, disconnecting and reconnecting the spectrometer around sleep, API timeouts, the
 * calibration recommendation interval and how popups close.
 */
using NIRS_brineLix_App.Models.Http;
using NIRS_brineLix_App.Models.Time;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Models.Measurement;

using System;
using System.Diagnostics.CodeAnalysis;

namespace NIRS_brineLix_App.Repositories.UserSettings
{
    public interface IUserAppSettingsRepository
    {
        bool IsShowSpectraWithWavelength(Models.User.User user, bool defaultValue);

        void SetShowSpectraWithWavelength(bool show, Models.User.User user);

        bool IsGeolocatorActive(Models.User.User user, bool defaultValue);

        void SetIsGeolocatorActive(bool isActive, Models.User.User user);

        bool IsAutoAcquisitionEnabled(Models.User.User user, bool defaultValue);

        void SetAutoAcquisionEnabled(bool enabled, Models.User.User user);

        /// <summary>
        /// By NotNullIfNotNull, a non-null default guarantees a non-null result, while a null
        /// default may yield null.
        /// </summary>
        [return: NotNullIfNotNull("defaultValue")]
        AutoMeasurementSettings GetAutoAcquisitionSettings(Models.User.User user, AutoMeasurementSettings defaultValue);

        void SetAutoAcquisitionSettings(AutoMeasurementSettings settings, Models.User.User user);

        bool IsDisconnectSpectrometerOnSleep(Models.User.User user, bool defaultValue);

        void SetDisconnectSpectrometerOnSleep(bool disconnect, Models.User.User user);

        bool IsReconnectSpectrometerOnResume(Models.User.User user, bool defaultValue);

        void SetReconnectSpectrometerOnResume(bool reconnect, Models.User.User user);

        /// <summary>
        /// Same nullability rule: passing a non-null default ensures a non-null return.
        /// </summary>
        [return: NotNullIfNotNull("defaultValue")]
        HttpTimeouts GetApiTimeouts(Models.User.User user, HttpTimeouts defaultValue);

        void SetApiTimeouts(HttpTimeouts timeouts, Models.User.User user);

        /// <summary>
        /// The interval uses the app's Hours type rather than TimeSpan, unlike the popup close
        /// time.
        /// </summary>
        Hours GetCalibrationRecommendationTimeSpan(Models.User.User user, Hours defaultValue);

        void SetCalibrationRecommendationTimeSpan(Hours timeSpan, Models.User.User user);

        bool GetCloseClickOutsidePopUp(Models.User.User user, bool defaultValue);

        void SetCloseClickOutsidePopUp(bool closeClickOutside, Models.User.User user);

        bool GetCloseAfterTimePopUp(Models.User.User user, bool defaultValue);

        void SetCloseAfterTimePopUp(bool closeAfterTime, Models.User.User user);

        TimeSpan GetTimeAfterPopUpCloses(Models.User.User user, TimeSpan defaultValue);

        void SetTimeAfterPopUpCloses(TimeSpan time, Models.User.User user);
    }
}
