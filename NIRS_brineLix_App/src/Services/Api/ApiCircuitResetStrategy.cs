/*
 * Starts recovery checks for the API circuit breaker. StartRecoveryCheck wraps the caller's
 * confirmation callback in a RecoveryCheck that listens to network status. Whenever internet
 * access appears, the check runs a ping sequence under a shared retry policy until it succeeds.
 * The sequence checks both a silent token fetch and an API ping, and the order depends on the
 * exception that opened the circuit. Disposing the returned object stops listening and cancels the
 * running attempt.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Authentication;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Models.Resilience;
using NIRS_brineLix_App.Services.Authentication;
using NIRS_brineLix_App.Services.DeviceConnectivity;
using Polly;
using Polly.Retry;

namespace NIRS_brineLix_App.Services.Api
{
    public class ApiCircuitResetStrategy : ICircuitResetStrategy
    {
        private static readonly TimeSpan s_apiPingTimeout = TimeSpan.FromSeconds(1);
        private readonly IUnmonitoredApiService _apiService;
        private readonly IAuthenticator _authenticator;
        private readonly INetworkInfo _networkInfo;

        /// <summary>
        /// Retries any exception without limit, waiting five seconds between tries. One policy
        /// instance is shared by every RecoveryCheck created by this strategy.
        /// </summary>
        private readonly AsyncRetryPolicy _retryPolicy = Policy.Handle<Exception>()
            .WaitAndRetryForeverAsync(i => TimeSpan.FromSeconds(5)); 

        public ApiCircuitResetStrategy(IUnmonitoredApiService apiService, IAuthenticator authenticator, INetworkInfo networkInfo)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));
            Preconditions.ThrowIfNull(authenticator, nameof(authenticator));
            Preconditions.ThrowIfNull(networkInfo, nameof(networkInfo));

            _apiService = apiService;
            _authenticator = authenticator;
            _networkInfo = networkInfo;
        }

        public IDisposable StartRecoveryCheck(Exception ex, Action recoveryConfirmation)
        {
            Preconditions.ThrowIfNull(ex, nameof(ex));
            Preconditions.ThrowIfNull(recoveryConfirmation, nameof(recoveryConfirmation));

            return new RecoveryCheck(_apiService, _authenticator, _networkInfo, _retryPolicy, ex, recoveryConfirmation);
        }

        /// <summary>
        /// Owns one network subscription and at most one cancellation source. The lock serialises
        /// network callbacks against disposal.
        /// </summary>
        private class RecoveryCheck : IDisposable
        {
            private readonly IUnmonitoredApiService _apiService;
            private readonly IAuthenticator _authenticator;
            private readonly AsyncRetryPolicy _retryPolicy;
            private readonly Func<CancellationToken, Task> _ping;
            private readonly Action _recoveryConfirmation;

            private readonly IDisposable _networkAccessSubscription;

            private CancellationTokenSource _cancellationTokenSource;
            private bool _isDisposed;
            private readonly object _lock = new object();

            public RecoveryCheck(IUnmonitoredApiService apiService, IAuthenticator authenticator, INetworkInfo networkInfo, AsyncRetryPolicy retryPolicy, Exception exception, Action recoveryConfirmation)
            {
                Preconditions.ThrowIfNull(apiService, nameof(apiService));
                Preconditions.ThrowIfNull(authenticator, nameof(authenticator));
                Preconditions.ThrowIfNull(networkInfo, nameof(networkInfo));
                Preconditions.ThrowIfNull(retryPolicy, nameof(retryPolicy));
                Preconditions.ThrowIfNull(exception, nameof(exception));
                Preconditions.ThrowIfNull(recoveryConfirmation, nameof(recoveryConfirmation));

                _apiService = apiService;
                _authenticator = authenticator;
                _retryPolicy = retryPolicy;

                // When an authentication-service failure opened the circuit, the token fetch is
                // checked before the ping. Any other exception checks the API first.
                switch (exception)
                {
                    case AuthenticationServiceException _:
                        _ping = AuthFirstPing;
                        break;
                    default:
                        _ping = ApiFirstPing;
                        break;
                }
                _recoveryConfirmation = recoveryConfirmation;

                _networkAccessSubscription = networkInfo.NetworkStatus.Subscribe(OnNextNetworkStatus);
            }
            
            /// <summary>
            /// Each status change cancels the attempt in progress. A fresh retry loop starts only
            /// when there is internet access, so losing the network stops retries until access
            /// returns.
            /// </summary>
            private void OnNextNetworkStatus(NetworkStatus networkStatus)
            {
                lock (_lock)
                {
                    CancelAndRemoveCancellationTokenSource();

                    if (networkStatus.NetworkAccess == NetworkAccess.Internet)
                    {
                        _cancellationTokenSource = new CancellationTokenSource();
                        // The returned task is not awaited. Ping methods swallow
                        // OperationCanceledException, so a cancelled attempt completes normally
                        // instead of being retried.
                        _retryPolicy.ExecuteAsync(_ping, _cancellationTokenSource.Token);
                    }
                }
            }

            /// <summary>
            /// Both callers hold _lock, so a source is never cancelled and replaced at the same
            /// time by two threads.
            /// </summary>
            private void CancelAndRemoveCancellationTokenSource()
            {
                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource.Dispose();
                    _cancellationTokenSource = null;
                }
            }

            private async Task AuthFirstPing(CancellationToken cancellationToken)
            {
                try
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // Without a cached account the token step is skipped, and only the API ping
                    // decides recovery.
                    if (await _authenticator.HasCachedAccount())
                    {
                        // unchecked await - will throw if not working
                        await _authenticator.GetToken(AuthenticationMode.Silent, cancellationToken);
                    }
                    cancellationToken.ThrowIfCancellationRequested();

                    // unchecked await - will throw if not working
                    await _apiService.Ping(s_apiPingTimeout, cancellationToken);
                    cancellationToken.ThrowIfCancellationRequested();

                    // Reached only when every step succeeded and no cancellation was seen. Any
                    // other exception propagates to the retry policy, which tries again after five
                    // seconds.
                    _recoveryConfirmation();
                }
                catch (OperationCanceledException) { /* no catch callback */ }
            }

            /// <summary>
            /// Mirrors AuthFirstPing with the two checks swapped: the API ping must pass before the
            /// token is fetched.
            /// </summary>
            private async Task ApiFirstPing(CancellationToken cancellationToken)
            {
                try
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // unchecked await - will throw if not working
                    await _apiService.Ping(s_apiPingTimeout, cancellationToken);
                    cancellationToken.ThrowIfCancellationRequested();
                    if (await _authenticator.HasCachedAccount())
                    {
                        // unchecked await - will throw if not working
                        await _authenticator.GetToken(AuthenticationMode.Silent, cancellationToken);
                    }
                    cancellationToken.ThrowIfCancellationRequested();

                    _recoveryConfirmation();
                }
                catch (OperationCanceledException) { /* no catch callback */ }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The flag makes repeated disposal a no-op. Holding the lock keeps a network callback
            /// from starting a new attempt halfway through teardown.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                lock (_lock)
                {
                    if (_isDisposed == false)
                    {
                        if (disposing)
                        {
                            _networkAccessSubscription.Dispose();
                            CancelAndRemoveCancellationTokenSource();
                        }

                        _isDisposed = true;
                    }
                }
            }
        }
    }
}
