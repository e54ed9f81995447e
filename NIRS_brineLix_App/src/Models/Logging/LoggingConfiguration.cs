/*
 * Logging settings read from JSON: a log level and a secret.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using JetBrains.Annotations;

namespace NIRS_brineLix_App.Models.Logging
{
    [PublicAPI]
    public class LoggingConfiguration
    {
        [JsonConstructor]
        public LoggingConfiguration(LogLevel logLevel, string? appCenterSecret)
        {
            LogLevel = logLevel;
            // A missing or null secret becomes an empty string, so AppCenterSecret is never null.
            AppCenterSecret = appCenterSecret ?? "";
        }

        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "It's required by our IoC library.")]
        public LogLevel LogLevel { get; }

        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "It's required by our IoC library.")]
        public string AppCenterSecret { get; }
    }
}
