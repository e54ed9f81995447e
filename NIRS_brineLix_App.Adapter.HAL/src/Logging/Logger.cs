/*
 * Implements the HAL's logger interface by forwarding each call to the app's logging service,
 * tagging every entry with the HAL sender through LogUtils. Error entries also carry HAL
 * attachments, which are converted to app log attachments before being passed on. The converter
 * and the logging service are both required at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NIRS_brineLix_App.Adapter.HAL.Conversion;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brinelix_HAL.Base.Logging;

namespace NIRS_brineLix_App.Adapter.HAL.Logging
{
    internal class Logger : ILogger
    {
        private readonly IHalToAppConverter _halToAppConverter;
        private readonly ILoggingService _loggingService;

        public Logger(IHalToAppConverter halToAppConverter, ILoggingService loggingService)
        {
            Preconditions.ThrowIfNull(halToAppConverter, nameof(halToAppConverter));
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));

            _halToAppConverter = halToAppConverter;
            _loggingService = loggingService;
        }

        /// <summary>
        /// CallerMemberName fills caller with the name of the member that made the call, and that
        /// name is passed through unchanged. The same applies to the info, monitoring and warning
        /// methods.
        /// </summary>
        public void LogDebug(string message, Dictionary<string, string>? properties = null,
            [CallerMemberName] string caller = "")
        {
            _loggingService.LogDebug(message, LogUtils.CreateHalProperties(properties), caller);
        }

        public void LogInfo(string message, Dictionary<string, string>? properties = null,
            [CallerMemberName] string caller = "")
        {
            _loggingService.LogInfo(message, LogUtils.CreateHalProperties(properties), caller);
        }

        public void LogDeviceMonitoring(Exception ex, Dictionary<string, string>? properties = null,
            [CallerMemberName] string caller = "")
        {
            _loggingService.LogDeviceMonitoring(ex, LogUtils.CreateHalProperties(properties), caller);
        }

        public void LogWarning(string message, Dictionary<string, string>? properties = null,
            [CallerMemberName] string caller = "")
        {
            _loggingService.LogWarning(message, LogUtils.CreateHalProperties(properties), caller);
        }

        /// <summary>
        /// Unlike the other methods, this one takes no caller name and passes an empty string to
        /// the logging service.
        /// </summary>
        public void LogError(Exception ex, Dictionary<string, string>? properties = null,
            params ErrorAttachement[]? errorAttachments)
        {
            // A null attachment array becomes an empty one. Attachments that the converter maps to
            // null are dropped: for example, three attachments with one unconvertible yield two.
            var attachedLogAttachments =
                errorAttachments?.Select(errorAttachment => _halToAppConverter.ConvertToLogAttachment(errorAttachment))
                    .Where(logAttachment => logAttachment != null).ToArray() ??
                new LogAttachment[] { };

            _loggingService.LogError(ex, LogUtils.CreateHalProperties(properties), "", attachedLogAttachments);
        }
    }
}
