/*
 * Loads the logging configuration once, at construction, from the embedded log.config.json
 * resource. It exposes that configuration unchanged for the life of the instance.
 */
#region

using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Resources;
using NIRS_brineLix_App.Services.Resource;

#endregion

namespace NIRS_brineLix_App.Repositories.Logging
{
    public class LoggingRepository : ILoggingRepository
    {
        public LoggingRepository(IResourceService resourceService)
        {
            Preconditions.ThrowIfNull(resourceService, nameof(resourceService));

            // The manifest resource name includes the namespace path, and
            // typeof(Resources.Resources).Assembly picks the assembly that embeds it.
            LoggingConfiguration = resourceService.LoadResourceAs<LoggingConfiguration>(
                "NIRS_brineLix_App.Resources.log.config.json", typeof(Resources.Resources).Assembly);
        }

        public LoggingConfiguration LoggingConfiguration { get; }
    }
}
