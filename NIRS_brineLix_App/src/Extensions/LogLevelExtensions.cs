/*
 * Maps log levels both ways between NLog and the app's LogLevel enum; a level with no counterpart
 * maps to Off.
 */
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Extensions
{
    public static class LogLevelExtensions
    {
        /// <summary>
        /// The levels are compared by equality because NLog levels are class instances, not enum
        /// values, so a switch on constants is not possible here.
        /// </summary>
        public static LogLevel ToLogLevel(this NLog.LogLevel @this)
        {
            if (@this == NLog.LogLevel.Debug)
            {
                return LogLevel.Debug;
            }

            if (@this == NLog.LogLevel.Info)
            {
                return LogLevel.Info;
            }

            if (@this == NLog.LogLevel.Warn)
            {
                return LogLevel.Warning;
            }

            if (@this == NLog.LogLevel.Error)
            {
                return LogLevel.Error;
            }

            if (@this == NLog.LogLevel.Fatal)
            {
                return LogLevel.Fatal;
            }

            if (@this == NLog.LogLevel.Off)
            {
                return LogLevel.Off;
            }

            // Reached for NLog.LogLevel.Trace and any other unlisted level, which are treated as
            // Off rather than mapped to Debug.
            return LogLevel.Off;
        }

        /// <summary>
        /// Reverse mapping, where Warning becomes NLog's Warn; an undefined enum value, such as a
        /// cast integer, falls through to Off.
        /// </summary>
        public static NLog.LogLevel ToLogLevel(this LogLevel @this)
        {
            switch (@this)
            {
                case LogLevel.Off:
                    return NLog.LogLevel.Off;
                case LogLevel.Fatal:
                    return NLog.LogLevel.Fatal;
                case LogLevel.Error:
                    return NLog.LogLevel.Error;
                case LogLevel.Warning:
                    return NLog.LogLevel.Warn;
                case LogLevel.Info:
                    return NLog.LogLevel.Info;
                case LogLevel.Debug:
                    return NLog.LogLevel.Debug;
                default:
                    return NLog.LogLevel.Off;
            }
        }
    }
}
