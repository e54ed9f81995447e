/*
 * Works out once, at construction, which connection types the HAL reports as supported, converting
 * each one into the app's ConnectionType. From that list it derives whether wired and wireless
 * connections are available.
 */
using System.Collections.ObjectModel;
using System.Linq;

using NIRS_brineLix_App.Adapter.HAL.Conversion;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Services.Hardware;

using NIRS_brinelix_HAL.Android;

using HAL_ConnectionType = NIRS_brinelix_HAL.Base.ConnectionType;

namespace NIRS_brineLix_App.Adapter.HAL.Connection
{
    internal class ConnectionTypeSupport : IConnectionTypeSupport
    {
        public ConnectionTypeSupport(IHalToAppConverter halToAppConverter)
        {
            Preconditions.ThrowIfNull(halToAppConverter, nameof(halToAppConverter));

            // The list is read from the HAL's static SDManager list, and the values never change
            // for this instance. An empty list leaves both flags false.
            SupportedConnectionTypes = new ReadOnlyCollection<ConnectionType>(
                SDManager.SupportedConnectionTypes.Select(type => halToAppConverter.ConvertToConnectionType(type)).ToList());

            // Both USB and the serial (CDC) link over the cable count as wired.
            AreWiredConnectionsSupported = SupportedConnectionTypes.Any(
                type => type == ConnectionType.USB || type == ConnectionType.CDC);

            // Only BLE counts as wireless; for example, a HAL list of USB and BLE sets both flags
            // true.
            AreWirelessConnectionsSupported = SupportedConnectionTypes.Any(
                type => type == ConnectionType.BLE);
        }

        public ReadOnlyCollection<ConnectionType> SupportedConnectionTypes
        {
            get;
        }

        public bool AreWiredConnectionsSupported
        {
            get;
        }

        public bool AreWirelessConnectionsSupported
        {
            get;
        }
    }
}
