/*
 * Holds shared log message texts, plus AppProperties, which returns a new set with sender "App" on
 * every access so that one caller's additions never reach another.
 */
namespace NIRS_brineLix_App.Models.Logging
{
    public static class LogUtils
    {
        public const string CalibrationSanityCheckFailed = "Calibration sanity check failed";
        public const string HttpRequestInvokedMessage = "Http request invoked";
        public const string HttpRequestReturnedMessage = "Http request returned";
        public const string UntrackedOneTrustEventReceived = "Untracked OneTrustEvent received";

        public static LogProperties AppProperties => new LogProperties { Sender = "App" };
    }
}
