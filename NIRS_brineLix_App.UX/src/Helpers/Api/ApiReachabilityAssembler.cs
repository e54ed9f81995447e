/*
 * Merges API availability and network status into one observable reachability value. Missing
 * internet access always yields NoInternet. Otherwise the API availability maps one-to-one to
 * Reachable, Unreachable or Isolated. The state is seeded from both sources' current values, then
 * updated whenever either source emits, with DistinctUntilChanged dropping repeats.
 */
using System;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Services.DeviceConnectivity;
using NIRS_brineLix_App.UX.Models.Api;
using static System.Reactive.Linq.Observable;

namespace NIRS_brineLix_App.UX.Helpers.Api
{
    public class ApiReachabilityAssembler : IApiReachabilityAssembler
    {
        public ApiReachabilityAssembler(IApiAvailability apiAvailabilityService, INetworkInfo networkInfo)
        {
            IObservableState<ApiAvailability> apiAvailability = apiAvailabilityService.ApiAvailability;
            IObservableState<NetworkStatus> networkStatus = networkInfo.NetworkStatus;
            // Seeding from current values lets subscribers read a value before either source
            // emits.
            _state = new StateSubject<ApiReachability>(CombineToUserInfo(apiAvailability.Value, networkStatus.Value));
                
            apiAvailability.CombineLatest(networkStatus, CombineToUserInfo)
                .DistinctUntilChanged()
                .Subscribe(info =>
                {
                    _state.SetValue(info);
                });
        }

        private ApiReachability CombineToUserInfo(ApiAvailability apiAvailability,
            NetworkStatus networkStatus)
        {
            // Internet access with Available gives Reachable; any other network access gives
            // NoInternet, even while the API reports Available.
            if (networkStatus.NetworkAccess != NetworkAccess.Internet) return UX.Models.Api.ApiReachability.NoInternet;

            switch (apiAvailability)
            {
                case ApiAvailability.Available:
                    return UX.Models.Api.ApiReachability.Reachable;
                case ApiAvailability.Unavailable:
                    return UX.Models.Api.ApiReachability.Unreachable;
                case ApiAvailability.Isolated:
                    return UX.Models.Api.ApiReachability.Isolated;
                default:
                    // An availability value outside the three handled cases throws
                    // InvalidOperationException.
                    throw new InvalidOperationException();
            }
        }

        private readonly StateSubject<ApiReachability> _state;
        /// <summary>
        /// Callers get a read-only view, so only this class can change the value.
        /// </summary>
        public IObservableState<ApiReachability> ApiReachability => _state.AsObservableState();
    }
}
