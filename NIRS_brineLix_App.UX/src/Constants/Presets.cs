/*
 * Holds fixed default values shared across the app: HTTP timeouts, the fallback backend region,
 * spectrometer sleep and resume behavior, auto-acquisition timing, popup closing, a calibration
 * recommendation span and default user settings. Every member is static or const, so all readers
 * see the same values.
 */
using System;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Http;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Time;
using NIRS_brineLix_App.Models.UserSettings;


namespace NIRS_brineLix_App.UX.Constants
{
    public static class Presets
    {
        public static readonly HttpTimeouts TimeoutPreset = HttpTimeouts.Default;
        public static readonly BackendRegion BackendRegionFallback = BackendRegion.Global;
        public const bool DisconnectSpectrometerOnSleepPreset = false;
        public const bool ReconnectSpectrometerOnResumePreset = false;
        public const bool IsAutoAcquisitionEnabledPreset = false;
        /// <summary>
        /// These values start auto acquisition at once and measure every 60 seconds for 3600
        /// seconds, an hour-long run. Readonly fixes only the reference, so this one object is
        /// shared by every reader.
        /// </summary>
        public static readonly AutoMeasurementSettings AutoAcquisitionSettingsPreset = new AutoMeasurementSettings
        {
            StartDelayInSeconds = 0,
            MeasurementIntervalInSeconds = 60,
            TotalDurationInSeconds = 3600,
        };
        
        public const bool ShowWavelengthPreset = false;
        public const bool IsGeolocatorActive = true;
        
        public static readonly bool ShouldCloseClickOutside = false;
        public static readonly bool ShouldCloseAfterTime = true;
        public static readonly TimeSpan TimeAfterPopUpCloses = TimeSpan.FromSeconds(2);

        public static readonly Hours CalibrationRecommendationTimeSpanPreset = new Hours(1);
        
        public static readonly UserSettings UserSettingsPreset = UserSettings.Default;
    }
}
