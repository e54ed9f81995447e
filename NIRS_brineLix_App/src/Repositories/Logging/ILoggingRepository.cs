/*
 * Supplies the logging configuration through a single read-only property.
 */
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Repositories.Logging
{
    public interface ILoggingRepository
    {
        LoggingConfiguration LoggingConfiguration { get; }
    }
}
