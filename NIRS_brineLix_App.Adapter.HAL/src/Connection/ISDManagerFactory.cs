/*
 * Supplies ISDManager instances built with the given HAL logger.
 */
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Logging;

namespace NIRS_brineLix_App.Adapter.HAL.Connection
{
    internal interface ISDManagerFactory
    {
        ISDManager Get(ILogger logger);
    }
}
