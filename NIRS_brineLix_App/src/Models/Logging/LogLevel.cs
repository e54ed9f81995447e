/*
 * Log levels ordered from Off, the zero default, to Debug, with DeviceMonitoring between Error and
 * Warning.
 */
namespace NIRS_brineLix_App.Models.Logging
{
    public enum LogLevel
    {
        Off = default,
        Fatal,
        Error,
        DeviceMonitoring,
        Warning,
        Info,
        Debug
    }
}
