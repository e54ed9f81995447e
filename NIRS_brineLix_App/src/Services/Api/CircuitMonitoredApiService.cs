/*
 * Wraps an unmonitored API service so that each data request (get, post, put, delete) runs through
 * a circuit breaker, and exposes the breaker's state as an observable API availability. The
 * constructor seeds the availability from the breaker's current state and then follows each later
 * state change: Closed maps to Available, Open and HalfOpen to Unavailable, and Isolated to
 * Isolated. Requests have their arguments null-checked and are handed to the breaker.
 * Breaker-specific exceptions are rethrown as API-level exceptions, and other failures pass
 * through unchanged. Configuration properties are forwarded to the wrapped service, and changing
 * the backend configuration resets the breaker.
 */
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Exceptions.Resilience;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Models.Http;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Models.Resilience;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Services.Api
{
    /// <summary>
    /// A decorator for a service which respects the <code>ApiAvailability</code>.
    /// </summary>
    public class CircuitMonitoredApiService : IApiAvailability, IApiService
    {
        /// <summary>
        /// The wrapped service that does the actual request work; every property and request below
        /// delegates to it.
        /// </summary>
        private readonly IUnmonitoredApiService _apiService;
        private readonly ICircuitBreaker _circuitBreaker;
        /// <summary>
        /// Holds the current availability; its value is set at construction and afterwards only
        /// from the breaker's state stream.
        /// </summary>
        private readonly StateSubject<ApiAvailability> _availabilityState;

        /// <summary>
        /// Constructs a <code>CircuitMonitoredApiService</code> instance.
        /// </summary>
        /// <param name="apiService">The <code>ApiService</code> instance to monitor.</param>
        /// <param name="circuitBreaker">The <code>CircuitBreaker</code> instance to monitor.</param>
        public CircuitMonitoredApiService(IUnmonitoredApiService apiService, ICircuitBreaker circuitBreaker)
        {
            // Both dependencies must be non-null before the breaker's State is read a few lines
            // below.
            Preconditions.ThrowIfNull(apiService, nameof(apiService));
            Preconditions.ThrowIfNull(circuitBreaker, nameof(circuitBreaker));

            _apiService = apiService;
            _circuitBreaker = circuitBreaker;
            // Seeded from the breaker's current value, so readers see a valid availability before
            // any state change has happened.
            _availabilityState = new StateSubject<ApiAvailability>(ToAvailability(_circuitBreaker.State.Value));

            // Each later breaker state is mapped and pushed. For example, a breaker moving from
            // Closed to Open turns Available into Unavailable for every subscriber of
            // ApiAvailability.
            _circuitBreaker.State.Subscribe(state => _availabilityState.SetValue(ToAvailability(state)));
        }

        /// <summary>
        /// HalfOpen counts as Unavailable, so the API is reported as usable only once the breaker
        /// is Closed again. A CircuitState value without a case here throws
        /// NotImplementedException, both in the constructor and inside the state subscription.
        /// </summary>
        private static ApiAvailability ToAvailability(CircuitState state)
        {
            switch (state)
            {
                case CircuitState.Closed:
                    return Models.Api.ApiAvailability.Available;
                case CircuitState.Open:
                case CircuitState.HalfOpen:
                    return Models.Api.ApiAvailability.Unavailable;
                case CircuitState.Isolated:
                    return Models.Api.ApiAvailability.Isolated;
                default:
                    throw new NotImplementedException();
            }
        }

        public BackendConfiguration BackendConfiguration
        {
            get
            {
                return _apiService.BackendConfiguration;
            }

            set
            {
                _apiService.BackendConfiguration = value;
                // The breaker is reset only after the new configuration is in place, so breaker
                // state built up against the previous backend does not carry over to the new one.
                _circuitBreaker.Reset();
            }
        }

        public ReducedCulture Culture
        {
            get
            {
                return _apiService.Culture;
            }

            set
            {
                // Culture and timeouts are forwarded without touching the breaker.
                _apiService.Culture = value;
            }
        }

        public HttpTimeouts Timeouts
        {
            get
            {
                return _apiService.Timeouts;
            }

            set
            {
                _apiService.Timeouts = value;
            }
        }

        public IObservableState<ApiAvailability> ApiAvailability
        {
            get
            {
                // Hands out the state through AsObservableState rather than the subject itself, so
                // callers have no direct access to SetValue.
                return _availabilityState.AsObservableState();
            }
        }

        public Task Ping(TimeSpan timeout = default(TimeSpan), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Ping calls the wrapped service directly and does not go through the breaker's
            // Execute or the exception translation below.
            return _apiService.Ping(timeout, cancellationToken);
        }

        public Task<byte[]> Get(ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent,
            TimeSpan timeout = default(TimeSpan), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Arguments are checked before the breaker is involved, so a null builder throws
            // ArgumentNull-style failures immediately instead of going through Execute.
            Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

            return Execute(() => _apiService.Get(uriBuilder, authenticationMode, timeout, cancellationToken));
        }

        public Task<TResult> Get<TResult>(ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent,
            TimeSpan timeout = default(TimeSpan), CancellationToken cancellationToken = default(CancellationToken))
        {
            Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

            return Execute(() => _apiService.Get<TResult>(uriBuilder, authenticationMode, timeout, cancellationToken));
        }

        public Task<IncompleteList<TResult>> GetMultiple<TResult>(ApiPaginationUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent,
            TimeSpan timeout = default(TimeSpan), CancellationToken cancellationToken = default(CancellationToken))
        {
            Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

            return Execute(() => _apiService.GetMultiple<TResult>(uriBuilder, authenticationMode, timeout, cancellationToken));
        }

        public Task<List<TResult>> GetAll<TResult>(ApiPaginationUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent,
            TimeSpan timeout = default(TimeSpan), CancellationToken cancellationToken = default(CancellationToken))
        {
            Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

            return Execute(() => _apiService.GetAll<TResult>(uriBuilder, authenticationMode, timeout, cancellationToken));
        }

        public Task Post<TData>(TData data, ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent,
            TimeSpan timeout = default(TimeSpan), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Data is checked before the builder, so when both are null the reported parameter is
            // data.
            Preconditions.ThrowIfNull(data, nameof(data));
            Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

            return Execute(() => _apiService.Post(data, uriBuilder, authenticationMode, timeout, cancellationToken));
        }

        public Task<TResult> Post<TData, TResult>(TData data, ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent,
            TimeSpan timeout = default(TimeSpan), CancellationToken cancellationToken = default(CancellationToken))
        {
            Preconditions.ThrowIfNull(data, nameof(data));
            Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

            return Execute(() => _apiService.Post<TData, TResult>(data, uriBuilder, authenticationMode, timeout, cancellationToken));
        }

        public Task Put<TData>(TData data, ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent,
            TimeSpan timeout = default(TimeSpan), CancellationToken cancellationToken = default(CancellationToken))
        {
            Preconditions.ThrowIfNull(data, nameof(data));
            Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

            return Execute(() => _apiService.Put(data, uriBuilder, authenticationMode, timeout, cancellationToken));
        }

        public Task<TResult> Put<TData, TResult>(TData data, ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent,
            TimeSpan timeout = default(TimeSpan), CancellationToken cancellationToken = default(CancellationToken))
        {
            Preconditions.ThrowIfNull(data, nameof(data));
            Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

            return Execute(() => _apiService.Put<TData, TResult>(data, uriBuilder, authenticationMode, timeout, cancellationToken));
        }

        public Task Delete(ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent,
            TimeSpan timeout = default(TimeSpan), CancellationToken cancellationToken = default(CancellationToken))
        {
            Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

            return Execute(() => _apiService.Delete(uriBuilder, authenticationMode, timeout, cancellationToken));
        }

        /// <summary>
        /// The request is passed as a delegate rather than a started task, so it begins only if and
        /// when the breaker invokes the function.
        /// </summary>
        private async Task<T> Execute<T>(Func<Task<T>> func)
        {
            try
            {
                return await _circuitBreaker.Execute(func);
            }
            catch (Exception e)
            {
                // HandleException throws a translated exception for breaker failures. For any
                // other exception it returns, and the bare throw then rethrows the original with
                // its stack trace intact.
                HandleException(e);
                throw;
            }
        }

        /// <summary>
        /// Same flow as the generic overload, for requests that return no result.
        /// </summary>
        private async Task Execute(Func<Task> func)
        {
            try
            {
                await _circuitBreaker.Execute(func);
            }
            catch (Exception e)
            {
                HandleException(e);
                throw;
            }
        }

        /// <summary>
        /// Type patterns are tested from top to bottom, and the first match wins. For example, a
        /// CircuitOpenedException becomes an ApiCircuitOpenedException that carries the original's
        /// inner exception. A CircuitOpenException becomes an ApiCircuitOpenException with no inner
        /// exception.
        /// </summary>
        private static void HandleException(Exception ex)
        {
            switch (ex)
            {
                case CircuitIsolatedException _:
                    throw new ApiCircuitIsolatedException();
                case CircuitOpenedException circuitOpenedException:
                    throw new ApiCircuitOpenedException(circuitOpenedException.InnerException);
                case CircuitOpenException _:
                    throw new ApiCircuitOpenException();
                default:
                    // Exceptions that are not breaker exceptions are left for the caller's bare
                    // throw to rethrow.
                    break;
            }
        }
    }
}
