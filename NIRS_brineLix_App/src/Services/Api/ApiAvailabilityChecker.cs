/*
 * Tracks whether the backend API answers, for subscribers of ApiAvailability. The constructor
 * subscribes to network status, and each status change disposes the current poll executor. A new
 * one is started only when the status reports internet access. Each poll pings the API with a
 * one-second timeout and writes Available or Unavailable into a shared state subject. The state
 * starts as Available before any ping has run, and it keeps its last value while the device is
 * offline.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Automation;
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Services.Automation;
using NIRS_brineLix_App.Services.DeviceConnectivity;

namespace NIRS_brineLix_App.Services.Api
{
    public class ApiAvailabilityChecker : IApiAvailability
    {
        /// <summary>
        /// Shared by every poll executor this class starts; its values are read as target count,
        /// start delay and interval by the automation executor.
        /// </summary>
        private static readonly AutomationSettings s_pollSettings =
            new AutomationSettings(-1, TimeSpan.Zero, TimeSpan.FromSeconds(20));

        private static readonly TimeSpan s_apiPingTimeout = TimeSpan.FromSeconds(1);

        private readonly IUnmonitoredApiService _apiService;
        private readonly IAutomationService _automationService;
        private readonly StateSubject<ApiAvailability> _availabilityState;

        private IDisposable _pingExecutor;

        public ApiAvailabilityChecker(IUnmonitoredApiService apiService, IAutomationService automationService,
            INetworkInfo networkInfo)
        {
            Preconditions.ThrowIfNull(automationService, nameof(automationService));
            Preconditions.ThrowIfNull(apiService, nameof(apiService));
            Preconditions.ThrowIfNull(networkInfo, nameof(networkInfo));

            _apiService = apiService;
            _automationService = automationService;
            _availabilityState = new StateSubject<ApiAvailability>(Models.Api.ApiAvailability.Available);
            networkInfo.NetworkStatus.Subscribe(OnNextNetworkStatus);
        }

        private void OnNextNetworkStatus(NetworkStatus networkStatus)
        {
            // Disposing first leaves at most one poll loop per checker, even when several internet
            // statuses arrive in a row.
            _pingExecutor?.Dispose();

            if (networkStatus.NetworkAccess == NetworkAccess.Internet)
            {
                // The exception callback does nothing, because Ping already turns every exception
                // into Unavailable. The finished callback is empty because the loop is ended only
                // by disposal.
                _pingExecutor = _automationService
                    .StartExecutor(Ping, ex => Task.CompletedTask, () => { }, s_pollSettings);
            }
        }

        /// <summary>
        /// Any failure of the ping, including a timeout, marks the API Unavailable. A success marks
        /// it Available, so one good ping after an outage restores the state.
        /// </summary>
        private async Task Ping()
        {
            try
            {
                await _apiService.Ping(s_apiPingTimeout);
                _availabilityState.SetValue(Models.Api.ApiAvailability.Available);
            }
            catch (Exception)
            {
                _availabilityState.SetValue(Models.Api.ApiAvailability.Unavailable);
            }
        }

        public IObservableState<ApiAvailability> ApiAvailability => _availabilityState.AsObservableState();
    }
}
