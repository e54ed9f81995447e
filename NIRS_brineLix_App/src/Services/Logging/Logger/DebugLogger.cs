/*
 * Writes log entries to the debug output, each one built by a fresh DebugWriter chain. The level
 * is a plain property without guards, and each method compares against it before writing. SetUser
 * has no effect here.
 */
using System;
using System.Runtime.CompilerServices;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.User;
using System.Diagnostics;

namespace NIRS_brineLix_App.Services.Logging.Logger
{
    using User = NIRS_brineLix_App.Models.User.User;
    public class DebugLogger : IDebugLogger
    {
        /// <summary>
        /// No validation or side effects, unlike the App Center logger; every method reads this
        /// value directly.
        /// </summary>
        public LogLevel LogLevel { get; set; }

        /// <summary>
        /// User identity is not recorded in debug output.
        /// </summary>
        public void SetUser(User user)
        {
        }

        public void LogDebug( string message, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            if (!string.IsNullOrWhiteSpace(message) && LogLevel >= LogLevel.Debug)
            {
                LogEvent(message, properties, caller, LogLevel.Debug);
            }
        }

        public void LogInfo( string message, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            if (!string.IsNullOrWhiteSpace(message) && LogLevel >= LogLevel.Info)
            {
                LogEvent(message, properties, caller, LogLevel.Info);
            }
        }

        public void LogDeviceMonitoring(Exception ex, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            // A strict greater-than is used, so the level must rank above Error; LogError then
            // repeats its own Error check.
            if (ex != null && LogLevel > LogLevel.Error)
            {
                LogError(ex, properties, caller);
            }
        }

        public void LogWarning(string message, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            if (!string.IsNullOrWhiteSpace(message) && LogLevel >= LogLevel.Warning)
            {
                LogEvent(message, properties, caller, LogLevel.Warning);
            }
        }

        private void LogEvent(string message, LogProperties properties, string caller, LogLevel logLevel)
        {
            // Each writer call writes one part, in order: level, caller, message, then properties.
            new DebugWriter().WriteLogLevel(logLevel).WriteCaller(caller).WriteMessage(message).WriteLogProperties(properties);
        }

        public void LogError(Exception ex, LogProperties properties, [CallerMemberName] string caller = "", params LogAttachment[] attachments)
        {
            if (ex != null && LogLevel >= LogLevel.Error)
            {
                // Errors write the exception and attachments in place of a message, and the caller
                // is not written.
                new DebugWriter().WriteLogLevel(LogLevel.Error).WriteException(ex).WriteLogProperties(properties).WriteLogAttachments(attachments);
            }
        }

        public void LogFatal(Exception ex)
        {
            if (ex != null && LogLevel >= LogLevel.Fatal)
            {
                // Fatal entries carry only the level and the exception, with no properties or
                // caller.
                new DebugWriter().WriteLogLevel(LogLevel.Fatal).WriteException(ex);
            }
        }
    }
}
