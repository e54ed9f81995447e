/*
 * Creates devices and connection details for a given transport by choosing, from the factories
 * supplied at construction, the first one whose connection type matches. Identification and
 * address filtering are delegated to a single SDIdentifier instance.
 */
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Devices;
using System.Collections.Generic;
using System.Linq;

namespace NIRS_brinelix_HAL.Manager
{
    public class SDCreator
    {
        private readonly List<IConnectionFactory> _factories;
        private SDIdentifier _sdIdentifier;

        public SDCreator(IEnumerable<IConnectionFactory> factories)
        {
            _factories = new List<IConnectionFactory>(factories);
            _sdIdentifier = new SDIdentifier();
        }

        public IDevice CreateDevice(ConnectionType connectionType, string deviceAddress)
        {
            // Returns null both when no factory handles this connection type and when the factory
            // gives no connection. Otherwise the connection goes to DeviceFactory, which probes
            // only CDC connections.
            var factory = _factories.FirstOrDefault(f => f.GetConnectionType() == connectionType);
            if (factory == null)
                return null;

            var sdConnection = factory.GetSDConnection(deviceAddress);
            if (sdConnection == null)
                return null;

            return _sdIdentifier.DeviceFactory(sdConnection);
        }

        public ComInfo GetComInfo(string address, ConnectionType connectionType, List<DeviceInfo> deviceConnectionInfos)
        {
            ComInfo comInfo = null;
            // The vendor-ID check runs for every address, but a failed check rejects only
            // Bluetooth addresses.
            if (!_sdIdentifier.CheckIfMacAdressIsValid(address) && connectionType == ConnectionType.BLUETOOTH)
            {
                Logger.Instance.LogDebug("No VendorID match for " + address, null, nameof(GetComInfo));
                return null;
            }
            if (_sdIdentifier.FindDeviceAddress(address, deviceConnectionInfos))
            {
                Logger.Instance.LogDebug("Device " + address + " already listed.", null, nameof(GetComInfo));
                return null;
            }

            // First, unlike FirstOrDefault above, throws InvalidOperationException when no factory
            // matches, so the null check below never sees a missing factory.
            var factory = _factories.First(f => f.GetConnectionType() == connectionType);
            if (factory != null)
                comInfo = factory.GetComInfo(address);
            if (comInfo == null)
                Logger.Instance.LogDebug("ComInfo not received for " + address + ".", null, nameof(GetComInfo));
            return comInfo;
        }
    }
}
