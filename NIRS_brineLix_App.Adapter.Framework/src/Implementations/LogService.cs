/*
 * Lets framework code report events through the app's logging service. TrackEvent writes every
 * message at warning level with Sender set to Framework, which marks where those entries came
 * from.
 */
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brineLix_Framework.Services.Logging;
using LogLevel = NIRS_brineLix_App.Models.Logging.LogLevel;

namespace NIRS_brineLix_App.Adapter.Framework.Implementations
{
    public class LogService : ILogService
    {
        private readonly ILoggingService _loggingService;

        public LogService(ILoggingService loggingService)
        {
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));
            _loggingService = loggingService;
        }

        public void TrackEvent(string message)
        {
            _loggingService.LogWarning(message, new LogProperties { Sender = "Framework" });
        }
    }
}
