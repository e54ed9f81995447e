/*
 * Sends log calls to App Center, turning Debug, Info and Warning messages into Analytics events
 * and exceptions into Crashes error reports. The constructor configures App Center only when the
 * repository's secret has the expected shape. The LogLevel setter starts both services the first
 * time it runs after that. Every logging method first checks App Center's Configured flag and the
 * stored level, so without a valid secret nothing is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Repositories.Logging;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using LogLevel = NIRS_brineLix_App.Models.Logging.LogLevel;

namespace NIRS_brineLix_App.Services.Logging.Logger
{
    using User = NIRS_brineLix_App.Models.User.User;
    public class AppCenterLogger : IAppCenterLogger
    {
        /// <summary>
        /// Keys added to each outgoing property dictionary; they overwrite any caller-supplied
        /// property with the same key.
        /// </summary>
        private const string callerKey = "Caller";
        private const string logLevelKey = "Log level";
        /// <summary>
        /// Set once the services are started, so App Center's Start runs at most once per instance
        /// however often the level is set.
        /// </summary>
        private bool _areServicesStarted;
        private LogLevel _logLevel;
        /// <summary>
        /// Guards the check-then-start sequence in the LogLevel setter so two concurrent setters
        /// cannot both start the services.
        /// </summary>
        private readonly object _lock = new object();

        public AppCenterLogger(ILoggingRepository loggingRepository)
        {
            Preconditions.ThrowIfNull(loggingRepository, nameof(loggingRepository));

            var appCenterSecret = loggingRepository.LoggingConfiguration.AppCenterSecret;
            // Only a secret of five lowercase letter-or-digit groups of 8, 4, 4, 4 and 12
            // characters, joined by hyphens, is passed to Configure. Any other value, including
            // one with uppercase letters, leaves App Center unconfigured.
            if (Regex.IsMatch(appCenterSecret, @"^[0-9a-z]{8}[-]{1}[0-9a-z]{4}[-]{1}[0-9a-z]{4}[-]{1}[0-9a-z]{4}[-]{1}[0-9a-z]{12}$"))
            {
                Microsoft.AppCenter.AppCenter.Configure(appCenterSecret);
            }
        }

        public LogLevel LogLevel
        {
            get => _logLevel;
            set
            {
                lock (_lock)
                {
                    // While App Center is unconfigured the new value is dropped, so the getter
                    // keeps returning the previous level.
                    if (!Microsoft.AppCenter.AppCenter.Configured)
                    {
                        return;
                    }

                    // Starting is deferred to the first level assignment after configuration, not
                    // done in the constructor.
                    if (!_areServicesStarted)
                    {
                        Microsoft.AppCenter.AppCenter.Start(typeof(Analytics), typeof(Crashes));
                        _areServicesStarted = true;
                    }

                    _logLevel = value;
                    Analytics.SetEnabledAsync(false);
                    Crashes.SetEnabledAsync(false);
                }
            }
        }

        public void SetUser(User user)
        {
            // A null user reaches App Center as a null id through the null-conditional.
            Microsoft.AppCenter.AppCenter.SetUserId(user?.UserIdentity);
        }

        public void LogDebug( string message, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            // Blank messages are dropped, and a Debug message passes only when the stored level
            // compares at or above Debug.
            if (!string.IsNullOrWhiteSpace(message) && Microsoft.AppCenter.AppCenter.Configured && LogLevel >= LogLevel.Debug)
            {
                LogEvent(message, properties, caller, LogLevel.Debug);
            }
        }

        public void LogInfo(string message, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            if (!string.IsNullOrWhiteSpace(message) && Microsoft.AppCenter.AppCenter.Configured && LogLevel >= LogLevel.Info)
            {
                LogEvent(message, properties, caller, LogLevel.Info);
            }
        }

        public void LogDeviceMonitoring(Exception ex, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            // The test is a strict greater-than, so the stored level must rank above Error. The
            // call then goes through LogError, which repeats its own Error check and sends no
            // attachments.
            if (ex != null && Microsoft.AppCenter.AppCenter.Configured && LogLevel > LogLevel.Error)
            {
                // Blocks on the async enabled check, so device monitoring errors are sent only
                // while Analytics reports itself enabled.
                if (Analytics.IsEnabledAsync().GetAwaiter().GetResult())
                {
                    LogError(ex, properties, caller);
                }
            }
        }

        public void LogWarning( string message, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            if (!string.IsNullOrWhiteSpace(message) && Microsoft.AppCenter.AppCenter.Configured && LogLevel >= LogLevel.Warning)
            {
                LogEvent(message, properties, caller, LogLevel.Warning);
            }
        }

        private static void LogEvent(string message, LogProperties properties, string caller, LogLevel logLevel)
        {
            // Starts from the supplied properties as a dictionary, or from an empty one when none
            // are given, before the caller and level entries are set.
            var dictionary = properties?.ToDictionary() ?? new Dictionary<string, string>();
            dictionary[callerKey] = caller ?? "";
            dictionary[logLevelKey] = logLevel.ToString();

            // The message itself becomes the event name, and the properties travel as the event's
            // data.
            Analytics.TrackEvent(message ?? "", dictionary);
        }

        public void LogError( Exception ex, LogProperties properties = null, [CallerMemberName] string caller = "", params LogAttachment[] attachments)
        {
            if (ex != null && Microsoft.AppCenter.AppCenter.Configured && LogLevel >= LogLevel.Error)
            {
                var dictionary = properties?.ToDictionary() ?? new Dictionary<string, string>();
                dictionary[callerKey] = caller ?? "";
                // A null params array becomes an empty array, and each attachment is converted and
                // passed through WhereNotNull.
                var errorAttachmentLogs = attachments?.Select(attachment => attachment?.ToErrorAttachmentLog()).WhereNotNull().ToArray() ?? new ErrorAttachmentLog[0];
                // Unlike events, error reports carry the caller but no log level entry.
                Crashes.TrackError(ex, dictionary, errorAttachmentLogs);
            }
        }

        public void LogFatal(Exception ex)
        {

        }
    }
}
