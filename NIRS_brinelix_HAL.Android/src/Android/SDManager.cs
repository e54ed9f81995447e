/*
 * Sets up the shared manager for Android with BLE as the only connection type, backed by one
 * BleFactory, and installs the given logger as Logger.BaseInstance.
 */
using Android.Content;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Manager;
using System.Collections.Generic;

namespace NIRS_brinelix_HAL.Android
{
    public class SDManager : NIRS_brinelix_HAL.Manager.SDManager
    {
        public static IEnumerable<ConnectionType> SupportedConnectionTypes { get; } = new[] { ConnectionType.BLE };

        public SDManager(Context context, ILogger logger) : base(new IConnectionFactory[] { new BleFactory(context) })
        {
            Logger.BaseInstance = logger;
        }
    }
}
