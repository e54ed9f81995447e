/*
 * Holds app-wide tuning values: retry and timeout bounds for API calls, UI delays, battery level
 * bands, scoring display counts, and geolocation and calibration recommendation timings. Plain
 * values are `const`, so C# compiles them into each caller. The collections are wrapped in
 * ReadOnlyCollection so callers can read the allowed values but not change them.
 */
using System;
using System.Collections.ObjectModel;
using NIRS_brineLix_App.Models.Time;

namespace NIRS_brineLix_App.UX.Constants
{
    public static class Settings
    {
        public const int ApiMaxNoOfAttempts = 3;
        /// <summary>
        /// Each API verb has a lower and an upper timeout bound in seconds: delete and post share 5
        /// to 30, while get allows 10 to 60.
        /// </summary>
        public const int ApiDeleteTimeoutLowerThresholdInSeconds = 5;
        public const int ApiDeleteTimeoutUpperThresholdInSeconds = 30;
        public const int ApiGetTimeoutLowerThresholdInSeconds = 10;
        public const int ApiGetTimeoutUpperThresholdInSeconds = 60;
        public const int ApiPostTimeoutLowerThresholdInSeconds = 5;
        public const int ApiPostTimeoutUpperThresholdInSeconds = 30;
        public const int DelayBeforeLeavingIfCalibrationSucceededInMillis = 2000;
        public const int AutoAcquisitionMeasurementIntervalLowerThresholdInSeconds = 6;
        public const int DelayBeforeLeavingIfFirmwareUpdateFailedInMillis = 1500;
        public const int DelayBeforeLeavingIfFirmwareUpdateSucceededInMillis = 1500;
        /// <summary>
        /// The four band bounds rise in steps of 20, from 20 to 80.
        /// </summary>
        public const float BatteryEmptyUpperThreshold = 20;
        public const float BatteryOneQuarterFullUpperThreshold = 40;
        public const float BatteryHalfFullUpperThreshold = 60;
        public const float BatteryThreeQuartersFullUpperValue = 80;
        /// <summary>
        /// Critical at 10 lies below low at 20, and revoke at 25 sits 5 above low.
        /// </summary>
        public const float BatteryWarningCritical = 10;
        public const float BatteryWarningLow = 20;
        public const float BatteryWarningRevoke = 25;
        public const int ScoringListMaxDisplayedResultsCount = 6;
        public const int ScoringPopupMaxDisplayedResultsCount = 4;
        public const uint ScoringPopupDisplayingTimeInMillis = 5500;
        public static readonly TimeSpan DataCollectionCampaignsFilterDelay = TimeSpan.FromMilliseconds(800);
        /// <summary>
        /// Only 1 and 2 are offered as integration times.
        /// </summary>
        public static readonly ReadOnlyCollection<int> DataCollectionIntegrationTimes = new ReadOnlyCollection<int>(new[] { 1, 2 });
        public static readonly TimeSpan GeolocationDetectionTimeout = TimeSpan.FromSeconds(10);
        public static readonly TimeSpan GeolocationDetectionInterval = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Hours.CreateFromValues builds the allowed spans 1, 2, 4 and 8, each double the one
        /// before.
        /// </summary>
        public static readonly ReadOnlyCollection<Hours> AllowedCalibrationRecommendationTimeSpans = new ReadOnlyCollection<Hours>(Hours.CreateFromValues(1, 2, 4, 8));
        public static readonly TimeSpan CalibrationRecommendationLeadTime = TimeSpan.FromMinutes(5);
    }
}
