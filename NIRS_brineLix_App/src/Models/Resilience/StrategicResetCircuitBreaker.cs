/*
 * Guards asynchronous operations with a Polly circuit breaker and publishes its state as an
 * observable. Exceptions matching the predicate count toward breaking; once the configured number
 * occur in a row, the policy opens and OnBreak logs, records the exception and schedules a read of
 * the policy state after the break duration. Every state change goes through Update into a
 * distinct state subject, which reports half-open as Open. Execute rejects calls unless the policy
 * is closed, and HandleException turns Polly's broken-circuit error and the call that opened the
 * circuit into the app's own circuit exceptions.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Resilience;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Services.Logging;
using Polly;

namespace NIRS_brineLix_App.Models.Resilience
{
    using BrokenCircuitException = Polly.CircuitBreaker.BrokenCircuitException;

    #region Extension Methods

    #region CircuitState Extensions
    public static class CircuitStateExtensions
    {
        #region Static

        /// <summary>
        /// Maps each Polly circuit state one-to-one onto the app's CircuitState; any other value
        /// throws ArgumentException.
        /// </summary>
        public static CircuitState Convert(this Polly.CircuitBreaker.CircuitState @this)
        {
            return @this switch
            {
                Polly.CircuitBreaker.CircuitState.Closed => CircuitState.Closed,
                Polly.CircuitBreaker.CircuitState.Open => CircuitState.Open,
                Polly.CircuitBreaker.CircuitState.HalfOpen => CircuitState.HalfOpen,
                Polly.CircuitBreaker.CircuitState.Isolated => CircuitState.Isolated,
                _ => throw new ArgumentException()
            };
        }

        #endregion
    }
    #endregion

    #endregion

    #region StrategicResetCircuitBreaker
    public partial class StrategicResetCircuitBreaker : ICircuitBreaker
    {
        #region DebugMessages
        private const String circuitBroken = "Circuit broken";
        private const String circuitReset = "Circuit reset";
        private const String circuitHalfOpened = "Circuit half opened";
        private const String isolatingCircuit = "Isolating circuit";
        private const String resettingCircuit = "Resetting circuit";
        #endregion

        #region Member Variables

        private readonly ILoggingService _loggingService;
        private readonly ICircuitResetStrategy _resetStrategy;
        private readonly Func<Exception, Boolean> _exceptionPredicate;
        private readonly Polly.CircuitBreaker.AsyncCircuitBreakerPolicy _circuitBreakerPolicy;
        private readonly DistinctStateSubject<CircuitState> _state;
        private Exception? _exceptionCausingBreak;
        private IDisposable? _recoveryCheck;

        #endregion

        #region Constructor

        public StrategicResetCircuitBreaker(
            ICircuitResetStrategy resetStrategy,
            Func<Exception, Boolean> exceptionPredicate,
            Int32 exceptionsAllowedBeforeBreaking,
            TimeSpan durationOfBreak,
            ILoggingService loggingService)
        {
            Preconditions.ThrowIfNull(resetStrategy, nameof(resetStrategy));
            Preconditions.ThrowIfNull(exceptionPredicate, nameof(exceptionPredicate));
            // At least one failure must be allowed and the break must last a positive time; these
            // are checked before the Polly policy is built.
            Preconditions.ThrowIfIntIsNonPositive(exceptionsAllowedBeforeBreaking, nameof(exceptionsAllowedBeforeBreaking));
            Preconditions.ThrowIfTimeSpanIsNonPositive(durationOfBreak, nameof(durationOfBreak));
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));

            _loggingService = loggingService;
            _resetStrategy = resetStrategy;
            _exceptionPredicate = exceptionPredicate;
            // The predicate decides which exceptions count toward breaking; other exceptions pass
            // through the policy without affecting the circuit.
            _circuitBreakerPolicy = Policy
                .Handle(exceptionPredicate)
                .CircuitBreakerAsync(
                    exceptionsAllowedBeforeBreaking,
                    durationOfBreak,
                    OnBreak,
                    OnReset,
                    OnHalfOpen);
            // Seeded from the policy, which starts Closed, so State has a value before any
            // execution.
            _state = new DistinctStateSubject<CircuitState>(GetCircuitState());
        }

        #endregion

        #region Event Handlers

        private void OnBreak(Exception ex, TimeSpan timeSpan)
        {
            _loggingService.LogDebug(circuitBroken, LogUtils.AppProperties.AddExceptionType(ex));
            // Publishes the Open state; the following fire-and-forget task exists because Polly
            // only moves from Open to half-open when CircuitState is read after the break
            // duration.
            Update(ex);
            //Async delay to trigger circuit halfopen by Polly
            _ = Task.Run(async () => { await Task.Delay(timeSpan); var _ = _circuitBreakerPolicy.CircuitState; });
        }

        /// <summary>
        /// Shared by the break and reset handlers: it records the exception (null on reset),
        /// disposes any pending recovery check, and pushes the current state. The distinct subject
        /// drops the push if the state is unchanged.
        /// </summary>
        private void Update(Exception? ex)
        {
            _exceptionCausingBreak = ex;
            _recoveryCheck?.Dispose();
            _recoveryCheck = null;
            _state.SetValue(GetCircuitState());
        }
        private CircuitState GetCircuitState()
        {
            var state = _circuitBreakerPolicy.CircuitState.Convert();
            // Half-open is folded into Open, so observers only ever see Closed, Open or Isolated.
            if (state == CircuitState.HalfOpen)
            {
                state = CircuitState.Open;
            }
            return state;
        }
 
        private void OnReset()
        {
            _loggingService.LogDebug(circuitReset);
            Update(ex: null);
        }
        #endregion

        #region ICircuitBreaker

        /// <summary>
        /// Read-only view of _state, so outside code cannot push states.
        /// </summary>
        public IObservableState<CircuitState> State => _state.AsObservableState<CircuitState>();

        public void Isolate()
        {
            _loggingService.LogDebug(isolatingCircuit);
            _circuitBreakerPolicy.Isolate();
            // The state is pushed explicitly after isolating so observers see Isolated right away.
            _state.SetValue(GetCircuitState());
        }

        public void Reset()
        {
            _loggingService.LogDebug(resettingCircuit);
            // Only the policy is reset here; publishing Closed is left to the OnReset callback
            // passed to Polly.
            _circuitBreakerPolicy.Reset();
        }

        #endregion

        #region Execution

        public async Task Execute(Func<Task> action)
        {
            // Checked before the policy runs, so open, half-open and isolated circuits all fail at
            // once without starting the action; no trial call is made through Execute while
            // half-open.
            ThrowIfCircuitNotClosed();

            try
            {
                await _circuitBreakerPolicy.ExecuteAsync(action);
            }
            catch (Exception ex)
            {
                // HandleException may throw an app circuit exception instead; if it returns, the
                // original exception is rethrown unchanged with its stack.
                HandleException(ex);
                throw;
            }
        }

        public async Task<T> Execute<T>(Func<Task<T>> action)
        {
            ThrowIfCircuitNotClosed();

            try
            {
                return await _circuitBreakerPolicy.ExecuteAsync(action);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Maps the raw Polly state to the exception callers see: Open and HalfOpen give
        /// CircuitOpenException, Isolated gives CircuitIsolatedException, and only Closed lets the
        /// call proceed.
        /// </summary>
        private void ThrowIfCircuitNotClosed()
        {
            switch (_circuitBreakerPolicy.CircuitState)
            {
                case Polly.CircuitBreaker.CircuitState.Open:
                case Polly.CircuitBreaker.CircuitState.HalfOpen:
                    {
                        throw new CircuitOpenException();
                    }
                case Polly.CircuitBreaker.CircuitState.Isolated:
                    {
                        throw new CircuitIsolatedException();
                    }
                case Polly.CircuitBreaker.CircuitState.Closed:
                    {
                        break;
                    }
                default:
                    {
                        throw new InvalidOperationException();
                    }
            }
        }

        #endregion

        #region HandleException
        /// <summary>
        /// Public, so callers can apply the same translation to exceptions caught elsewhere.
        /// Exceptions that match no case return normally, leaving the caller to rethrow the
        /// original.
        /// </summary>
        public void HandleException(Exception ex)
        {
            switch (ex)
            {
                case CircuitIsolatedException:
                    {
                        throw new CircuitIsolatedException();
                    }
                case BrokenCircuitException:
                    {
                        throw new CircuitOpenException();
                    }
                default:
                    {
                        // Flags the call whose failure opened the circuit. Example: with two
                        // failures allowed, the second matching failure opens the policy inside
                        // ExecuteAsync, so the state reads Open here and the caller gets
                        // CircuitOpenedException; the first failure leaves it Closed and is
                        // rethrown as is.
                        if (_exceptionPredicate(ex) &&
                            _circuitBreakerPolicy.CircuitState == Polly.CircuitBreaker.CircuitState.Open)
                        {
                            throw new CircuitOpenedException(ex);
                        }
                        break;
                    }
            }
        }
        #endregion
    }
    #endregion
}
