/*
 * Creates BLE connections and scan enumerators bound to one Android context.
 */
using Android.Content;
using NIRS_brinelix_HAL.Base;

namespace NIRS_brinelix_HAL.Android
{
    public class BleFactory : IConnectionFactory
    {
        public Context Context { get; set; }

        public BleFactory(Context context)
        {
            Context = context;
        }

        public ConnectionType GetConnectionType()
        {
            return ConnectionType.BLE;
        }

        public IConnection GetSDConnection(string deviceAddress)
        {
            return new BleConnection(Context, deviceAddress);
        }

        public IEnumerator GetSDEnumerator()
        {
            return new BleEnumerator(Context);
        }

        /// <summary>
        /// Builds a full connection, whose constructor connects and reads the device, keeps its
        /// ComInfo, then disposes the connection, which disconnects again; ComInfo is null if setup
        /// did not reach it.
        /// </summary>
        public ComInfo GetComInfo(string deviceAddress)
        {
            using (IConnection connection = GetSDConnection(deviceAddress))
            {
                return connection.ComInfo;
            }
        }
    }
}
