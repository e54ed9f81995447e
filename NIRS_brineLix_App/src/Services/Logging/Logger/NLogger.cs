/*
 * Writes log entries to files through NLog, using a configuration read from an embedded
 * NLog.config resource. The constructor must run before any logging: it installs that
 * configuration globally, publishes the log folder in the global diagnostics context and fetches
 * the "filelogger" logger. The methods do no level checks of their own and leave filtering to
 * NLog's global threshold, which the LogLevel property maps to and from.
 */
using System;
using System.Runtime.CompilerServices;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Resources;
using NIRS_brineLix_App.Services.FileSystem;
using NIRS_brineLix_App.Services.Resource;
using NLog;
using NLog.Config;
using LogLevel = NIRS_brineLix_App.Models.Logging.LogLevel;

namespace NIRS_brineLix_App.Services.Logging.Logger
{
    using User = NIRS_brineLix_App.Models.User.User;
    public class NLogger : INLogger
    {
        /// <summary>
        /// Fetched once in the constructor; each method still calls it through the
        /// null-conditional.
        /// </summary>
        private readonly ILogger _nLogger;

        public NLogger(IFileSystemInfo fileSystemInfo, IResourceService resourceService)
        {
            Preconditions.ThrowIfNull(fileSystemInfo, nameof(fileSystemInfo));
            Preconditions.ThrowIfNull(resourceService, nameof(resourceService));

            // LoadResource throws ResourceException when the embedded config is missing or
            // unreadable, so construction fails instead of running without a configuration.
            LogManager.Configuration = XmlLoggingConfiguration.CreateFromXmlString(resourceService.LoadResource("NIRS_brineLix_App.Resources.NLog.config", typeof(Resources.Resources).Assembly));
            // Stores the folder under the global key LogPath, preferring the public data path and
            // falling back to the app data path when it is null.
            GlobalDiagnosticsContext.Set("LogPath", fileSystemInfo.PublicDataPath ?? fileSystemInfo.AppDataPath);
            _nLogger = LogManager.GetLogger("filelogger");
        }

        public LogLevel LogLevel
        {
            // The level is not stored here. Both directions convert through ToLogLevel against
            // LogManager's static threshold, so setting it affects every NLog logger in the
            // process.
            get => LogManager.GlobalThreshold.ToLogLevel();
            set => LogManager.GlobalThreshold = value.ToLogLevel();
        }

        public void SetUser(User user)
        {
        }

        public void LogDebug(string message, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            // No level test here; NLog's global threshold decides whether the entry is written.
            if (!string.IsNullOrWhiteSpace(message))
            {
                _nLogger?.Debug(BuildMessage(message, properties, caller));
            }
        }

        public void LogInfo(string message, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            if (!string.IsNullOrWhiteSpace(message))
            {
                _nLogger?.Info(BuildMessage(message, properties, caller));
            }
        }

        public void LogDeviceMonitoring(Exception ex, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            // Forwards without a null or level test; LogError performs the null check.
            LogError(ex, properties, caller);
        }

        public void LogWarning(string message, LogProperties properties = null, [CallerMemberName] string caller = "")
        {
            if (!string.IsNullOrWhiteSpace(message))
            {
                _nLogger?.Warn(BuildMessage(message, properties, caller));
            }
        }

        private string BuildMessage(string message, LogProperties properties, string caller)
        {
            // Parts are appended in a fixed order: message, caller, then properties.
            return new LogStringBuilder().AddMessage(message).AddCaller(caller).AddLogProperties(properties).ToString();
        }

        public void LogError(Exception ex, LogProperties properties = null, [CallerMemberName] string caller = "", params LogAttachment[] attachments)
        {
            if (ex != null)
            {
                // The exception's own message serves as the text, and the exception object is
                // passed separately so NLog can record it.
                var log = new LogStringBuilder().AddMessage(ex.Message).AddCaller(caller).AddLogProperties(properties).AddLogAttachments(attachments).ToString();
                _nLogger?.Error(ex, log);
            }
        }

        public void LogFatal(Exception ex)
        {
            if (ex != null)
            {
                // Fatal entries carry only the exception and its message, with no caller or
                // properties.
                _nLogger?.Fatal(ex, ex.Message);
            }
        }
    }
}
