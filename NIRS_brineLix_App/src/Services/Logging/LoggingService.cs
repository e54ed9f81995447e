/*
 * Fans each logging call out to the App Center, debug and NLog loggers, after its own level and
 * input checks. The loggers are held in a HashSet, so an instance supplied for more than one
 * parameter is called only once, and calls run in the set's enumeration order. Setting LogLevel
 * here pushes the value to every logger, and each logger then applies its own filtering as well.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.Logging.Logger;

namespace NIRS_brineLix_App.Services.Logging
{
    using User = NIRS_brineLix_App.Models.User.User;
    public class LoggingService : ILoggingService
    {
        private readonly HashSet<ILoggingService> _loggers;
        /// <summary>
        /// The level this service filters on. The App Center logger ignores a new level while App
        /// Center is unconfigured, so a logger's own level can differ from this one.
        /// </summary>
        private LogLevel _logLevel;

        public LoggingService(IAppCenterLogger appCenterLogger, IDebugLogger debugLogger, INLogger nLogger)
        {
            Preconditions.ThrowIfNull(appCenterLogger, nameof(appCenterLogger));
            Preconditions.ThrowIfNull(debugLogger, nameof(debugLogger));
            Preconditions.ThrowIfNull(nLogger, nameof(nLogger));

            _loggers = new HashSet<ILoggingService>
            {
                appCenterLogger,
                debugLogger,
                nLogger,
            };
        }

        public LogLevel LogLevel
        {
            get =>_logLevel;
            set
            {
                _logLevel = value;
                // The local field is updated first, then each logger receives the same value.
                _loggers.ForEach(logger => logger.LogLevel = value);
            }
        }

        public void SetUser(User user)
        {
             // The user goes to each logger without a null check; each logger handles a null user
             // itself.
             _loggers.ForEach(logger => logger.SetUser(user));
        }

        public void LogDebug(string message, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            // The message is filtered twice: here and again inside each logger that keeps its own
            // level test.
            if (!string.IsNullOrWhiteSpace(message) && LogLevel >= LogLevel.Debug)
            {
                _loggers.ForEach(logger => logger.LogDebug(message, properties, caller));
            }
        }

        public void LogInfo(string message, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            if (!string.IsNullOrWhiteSpace(message) && LogLevel >= LogLevel.Info)
            {
                _loggers.ForEach(logger => logger.LogInfo(message, properties, caller));
            }
        }

        public void LogDeviceMonitoring(Exception ex, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            // A strict greater-than, matching the loggers, so the level must rank above Error for
            // device monitoring errors to be sent.
            if (ex != null && LogLevel > LogLevel.Error)
            {
                _loggers.ForEach(logger => logger.LogDeviceMonitoring(ex, properties, caller));
            }
        }

        public void LogWarning(string message, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            if (!string.IsNullOrWhiteSpace(message) && LogLevel >= LogLevel.Warning)
            {
                _loggers.ForEach(logger => logger.LogWarning(message, properties, caller));
            }
        }

        public void LogError(Exception ex, LogProperties properties = null, [CallerMemberName] string caller = "", params LogAttachment[] attachments)
        {
            if (ex != null && LogLevel >= LogLevel.Error)
            {
                // The attachments array is handed to each logger unchanged.
                _loggers.ForEach(logger => logger.LogError(ex, properties, caller, attachments));
            }
        }

        public void LogFatal(Exception ex)
        {
            if (ex != null && LogLevel >= LogLevel.Fatal)
            {
                // Fatal reaches each logger only when the level is at or above Fatal.
                _loggers.ForEach(logger => logger.LogFatal(ex));
            }
        }
    }
}
