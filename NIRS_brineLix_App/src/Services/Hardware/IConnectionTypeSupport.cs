/*
 * Lists supported connection types as a read-only collection and reports whether wired or wireless
 * connections are supported.
 */
using System.Collections.ObjectModel;
using NIRS_brineLix_App.Models.Hardware;

namespace NIRS_brineLix_App.Services.Hardware {
    public interface IConnectionTypeSupport {
        ReadOnlyCollection<ConnectionType> SupportedConnectionTypes { get; }
        bool AreWiredConnectionsSupported { get; }
        bool AreWirelessConnectionsSupported { get; }
    }

}
