/*
 * Exposes network status as an observable state, so callers can follow its changes rather than
 * poll.
 */
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Models.Observable;

namespace NIRS_brineLix_App.Services.DeviceConnectivity {

    public interface INetworkInfo {
        IObservableState<NetworkStatus> NetworkStatus { get; }
    }

}
