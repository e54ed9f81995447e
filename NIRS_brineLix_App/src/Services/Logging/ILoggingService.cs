/*
 * Logs messages and exceptions at several levels, with a settable log level and a setter for the
 * current user.
 */
using System;
using System.Runtime.CompilerServices;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.User;

namespace NIRS_brineLix_App.Services.Logging {

    public interface ILoggingService {
        LogLevel LogLevel { get; set; }

        void SetUser(Models.User.User user);

        /// <summary>
        /// CallerMemberName fills caller with the calling member's name when it is omitted, so
        /// callers normally leave it out.
        /// </summary>
        void LogDebug(string message, LogProperties? properties = default, [CallerMemberName] string caller = "");

        void LogInfo(string message, LogProperties? properties = default, [CallerMemberName] string caller = "");

        void LogDeviceMonitoring(Exception ex, LogProperties? properties = default, [CallerMemberName] string caller = "");

        void LogWarning(string message, LogProperties? properties = default, [CallerMemberName] string caller = "");

        /// <summary>
        /// LogError is the only method that accepts attachments. Because they are params, they come
        /// after the optional caller argument.
        /// </summary>
        void LogError(Exception ex, LogProperties? properties = default, [CallerMemberName] string caller = "", params LogAttachment[] attachments);

        /// <summary>
        /// LogFatal takes only the exception, with no properties or caller.
        /// </summary>
        void LogFatal(Exception ex);
    }

}
