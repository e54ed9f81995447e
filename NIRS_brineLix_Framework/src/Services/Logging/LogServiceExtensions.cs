namespace NIRS_brineLix_Framework.Services.Logging
{
    /// <summary>
    ///     Extensions to the ILogService.
    ///     <remarks>Please put more code here rather than messing up with the logServie interface.</remarks>
    /// </summary>
    public static class LogServiceExtensions
    {
        /// <summary>
        /// Writes one event text with device and reason quoted; quotes inside the values are not
        /// escaped.
        /// </summary>
        public static void TrackActionFailure(this ILogService logService, string action, string deviceId, string reason)
        {
            logService.TrackEvent(action + " failed for device=\"" + deviceId + "\" due to reason=\"" + reason + "\".");
        }
    }
}
