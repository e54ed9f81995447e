/*
 * Creates a new Android SDManager on every call, bound to the application context and the given
 * HAL logger.
 */
using NIRS_brinelix_HAL.Android;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Logging;

namespace NIRS_brineLix_App.Adapter.HAL.Connection
{
    internal class SDManagerFactory : ISDManagerFactory
    {
        public ISDManager Get(ILogger logger)
        {
            return new SDManager(Android.App.Application.Context, logger);
        }
    }
}
