using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace NIRS_brinelix_HAL.Base.Logging
{
    /// <summary>
    /// Logger utility class for standardized logging across the HAL
    /// Provides structured logging with automatic caller detection and context
    /// </summary>
    public class Logger : ILogger
    {
        /// <summary>
        /// Singleton instance of the logger for HAL use
        /// </summary>
        private static Logger s_instance;
        public static Logger Instance
        {
            get
            {
                // The instance is created on first access. Because the backend is static, every
                // Logger instance forwards to the same backend.
                if (s_instance == null)
                {
                    s_instance = new Logger();
                }
                return s_instance;
            }
        }
        /// <summary>
        /// Instance of the base logger implementation
        /// </summary>
        public static ILogger BaseInstance { get; set; }
        
        /// <summary>
        /// Logs debug information with automatic caller detection
        /// </summary>
        /// <param name="message">The debug message to log</param>
        /// <param name="properties">Optional key-value pairs for structured logging</param>
        /// <param name="caller">Automatically captured method name that made the call</param>
        public void LogDebug(string message, Dictionary<string, string> properties = null, 
            [CallerMemberName] string caller = "")
        {
            // With no backend set, the message is dropped without error. This applies to every
            // method here.
            if (BaseInstance != null)
            {
                // The prefix field already ends in a space, so the message "x" reaches the backend
                // as "HAL Internal Log:  - Debug: x", with two spaces. The caller is passed on
                // explicitly so the backend records the HAL method that called, not this wrapper.
                BaseInstance.LogDebug(_halLogIdentifier + " - Debug: " + message, properties, caller);
            }
        }

        /// <summary>
        /// Logs informational messages with automatic caller detection
        /// </summary>
        /// <param name="message">The informational message to log</param>
        /// <param name="properties">Optional key-value pairs for structured logging</param>
        /// <param name="caller">Automatically captured method name that made the call</param>
        public void LogInfo(string message, Dictionary<string, string> properties = null, 
            [CallerMemberName] string caller = "")
        {
            if (BaseInstance != null)
            {
                BaseInstance.LogInfo(_halLogIdentifier + " - Info: " + message, properties, caller);
            }
        }

        /// <summary>
        /// Logs device monitoring information with automatic caller detection
        /// </summary>
        /// <param name="ex">The exception that occurred (if any)</param>
        /// <param name="properties">Optional key-value pairs for structured logging</param>
        /// <param name="caller">Automatically captured method name that made the call</param>
        public void LogDeviceMonitoring(Exception ex, Dictionary<string, string> properties = null, 
            [CallerMemberName] string caller = "")
        {
            if (BaseInstance != null)
            {
                // Device-monitoring events get no HAL prefix and are passed on unchanged.
                BaseInstance.LogDeviceMonitoring(ex, properties, caller);
            }
        }

        /// <summary>
        /// Logs warning messages with automatic caller detection
        /// </summary>
        /// <param name="message">The warning message to log</param>
        /// <param name="properties">Optional key-value pairs for structured logging</param>
        /// <param name="caller">Automatically captured method name that made the call</param>
        public void LogWarning(string message, Dictionary<string, string> properties = null, 
            [CallerMemberName] string caller = "")
        {
            if (BaseInstance != null)
            {
                BaseInstance.LogWarning(_halLogIdentifier + " - Warning: " + message, properties, caller);
            }
        }

        /// <summary>
        /// Logs an exception with optional context information
        /// </summary>
        /// <param name="ex">The exception to log</param>
        /// <param name="properties">Optional key-value pairs for structured logging</param>
        public void LogError(Exception ex, Dictionary<string, string> properties = null)
        {
            if (BaseInstance != null)
            {
                // The backend gets an empty attachment array, never null. A call with only an
                // exception and properties binds to this overload, because C# prefers the normal
                // form over the params form.
                BaseInstance.LogError(ex, properties, Array.Empty<ErrorAttachement>());
            }
        }

        /// <summary>
        /// Logs an exception with optional context information and attachments
        /// </summary>
        /// <param name="ex">The exception to log</param>
        /// <param name="properties">Optional key-value pairs for structured logging</param>
        /// <param name="errorAttachements">Optional files to attach to the exception</param>
        public void LogError(Exception ex, Dictionary<string, string> properties = null, 
            params ErrorAttachement[] errorAttachements)
        {
            if (BaseInstance != null)
            {
                // The attachment array goes through as given, so an explicit null argument reaches
                // the backend as null.
                BaseInstance.LogError(ex, properties, errorAttachements);
            }
        }

        /// <summary>
        /// Standard identifier for HAL-specific log messages
        /// </summary>
        private readonly string _halLogIdentifier = "HAL Internal Log: ";
    }
}
