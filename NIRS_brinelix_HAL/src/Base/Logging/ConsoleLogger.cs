/*
 * Implements ILogger with methods whose bodies are empty, so every logging call, including an
 * error with attachments, returns without recording anything.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace NIRS_brinelix_HAL.Base.Logging
{
    public class ConsoleLogger : ILogger
    {
        public void LogDebug(string message, Dictionary<string, string> properties, [CallerMemberName] string caller = "")
        {
        }

        public void LogError(Exception ex, Dictionary<string, string> properties)
        {
        }

        /// <summary>
        /// Both LogError overloads accept two arguments, but the one without params or a default
        /// value is the better match, so this forwards to the overload above rather than calling
        /// itself; the attachments are not passed on.
        /// </summary>
        public void LogError(Exception ex, Dictionary<string, string> properties = null, params ErrorAttachement[] errorAttachements)
        {
            LogError(ex, properties);
        }

        public void LogDeviceMonitoring(Exception ex, Dictionary<string, string> properties, [CallerMemberName] string caller = "")
        {
        }

        public void LogInfo(string message, Dictionary<string, string> properties, [CallerMemberName] string caller = "")
        {
        }

        public void LogWarning(string message, Dictionary<string, string> properties, [CallerMemberName] string caller = "")
        {
        }
    }
}
