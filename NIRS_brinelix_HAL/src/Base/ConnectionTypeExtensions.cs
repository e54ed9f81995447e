/*
 * Reports whether a connection type provides signal strength: true only for BLE.
 */
using System;

namespace NIRS_brinelix_HAL.Base
{
    public static class ConnectionTypeExtensions
    {
        public static bool HasSignalStrength(this ConnectionType self)
        {
            return self.Equals(ConnectionType.BLE);
        }
    }
}
