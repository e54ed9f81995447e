/*
 * Holds user-adjustable settings for spectra display, geolocation, auto acquisition, connection
 * handling on sleep and resume, popup closing, API timeouts and calibration recommendation timing.
 * It raises events when auto acquisition is enabled or disabled, and ApplySettings and
 * RevokeSettings act on the held values without arguments.
 */
using System;
using NIRS_brineLix_App.Models.Http;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Time;

namespace NIRS_brineLix_App.UX.Helpers.UserSettings
{
    public interface IUserAppSettingsManager
    {
        event EventHandler AutoAcquisitionEnabled;

        event EventHandler AutoAcquisitionDisabled;

        bool ShowSpectraWithWavelength { get; set; }

        bool IsGeolocatorActive { get; set; }

        bool IsAutoAcquisitionEnabled { get; set; }

        AutoMeasurementSettings AutoAcquisitionSettings { get; set; }

        bool DisconnectSpectrometerOnSleep { get; set; }

        bool ReconnectSpectrometerOnResume { get; set; }

        bool ShouldCloseAfterTime { get; set; }

        bool ShouldClickOutside { get; set; }

        TimeSpan TimeAfterPopUpCloses { get; set; }

        /// <summary>
        /// Settings gives per-verb lower and upper timeout bounds in seconds.
        /// </summary>
        HttpTimeouts ApiTimeouts { get; set; }

        /// <summary>
        /// Settings lists 1, 2, 4 and 8 hours as the allowed spans.
        /// </summary>
        Hours CalibrationRecommendationTimeSpan { get; set; }

        void ApplySettings();

        void RevokeSettings();
    }
}
