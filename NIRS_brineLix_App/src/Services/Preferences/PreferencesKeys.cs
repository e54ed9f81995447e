/*
 * Holds the fixed key strings under which the app saves and reads its preference values, grouped
 * by feature. Most constants hold their own name as their value, so a constant can be renamed in
 * code without touching stored data. Two of them do not match, and for those only the string value
 * decides which saved entry is read.
 */
namespace NIRS_brineLix_App.Services.Preferences {

    /// <summary>
    /// These strings are keys already stored on devices; changing one orphans the saved value.
    /// </summary>
    public static class PreferencesKeys {
        public const string ApiTimeouts = "ApiTimeouts";
        /// <summary>
        /// The sleep and resume settings use two separate keys, so each one is saved as its own
        /// independent value.
        /// </summary>
        public const string DisconnectSpectrometerOnSleep = "DisconnectSpectrometerOnSleep";
        public const string ReconnectSpectrometerOnResume = "ReconnectSpectrometerOnResume";
        public const string BackendRegion = "BackendRegion";

        // Startpopup
        public const string ShouldCloseAfterTime = "ShouldCloseAfterTime";
        public const string ShouldCloseClickOutside = "ShouldCloseClickOutside";
        /// <summary>
        /// This key sits beside the ShouldCloseAfterTime flag but is stored as its own separate
        /// entry.
        /// </summary>
        public const string TimeAfterPopUpCloses = "TimeAfterPopUpCloses";

        // Calibration
        public const string CalibrationReferenceIdentifier = "CalibrationReferenceTarget";

        // ConsentManagement
        public const string ConsentSettings = "ConsentSettings";
        /// <summary>
        /// The prompted marker is kept apart from the ConsentSettings value itself.
        /// </summary>
        public const string ConsentSettingsPrompted = "ConsentSettingsPrompted";

        // Culture
        public const string PreferredCulture = "PreferredCulture";

        // AutomatedExecutions
        public const string IsAutoAcquisitionEnabled = "IsAutoAcquisitionEnabled";
        public const string IsMultiAcquisitionEnabled = "IsMultiAcquisitionEnabled";
        public const string AutoAcquisitionSettings = "AutoAcquisitionSettings";

        // Geolocation
        public const string IsGeolocatorActive = "IsGeolocatorActive";

        //User Preferences
        public const string ShowWavelength = "ShowWavelength";
        public const string CalibrationRecommendationTimeSpan = "CalibrationRecommendationTimeSpan";
        /// <summary>
        /// Same as above: the value on disk is DefaultSpectrometerId.
        /// </summary>
        public const string HardwareIdentifierOfDefaultSpectrometer = "DefaultSpectrometerId";
    }

}
