using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Connectivity;
using NIRS_brineLix_App.Exceptions.Resilience;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.Resilience;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Services.Logging;
using Xunit;

namespace NIRSbrineLix.Tests.App
{
    public class CircuitBreakerTests
    {
        internal class NoLogging : ILoggingService
        {
            public LogLevel LogLevel { get; set; }
            public void SetUser(NIRS_brineLix_App.Models.User.User user) { }
            public void LogDebug(string message, LogProperties properties = default, [CallerMemberName] string caller = "") { }
            public void LogInfo(string message, LogProperties properties = default, [CallerMemberName] string caller = "") { }
            public void LogDeviceMonitoring(Exception ex, LogProperties properties = default, [CallerMemberName] string caller = "") { }
            public void LogWarning(string message, LogProperties properties = default, [CallerMemberName] string caller = "") { }
            public void LogError(Exception ex, LogProperties properties = default, [CallerMemberName] string caller = "", params LogAttachment[] attachments) { }
            public void LogFatal(Exception ex) { }
        }

        private class ImmediateRecovery : ICircuitResetStrategy
        {
            public Exception Cause;
            public IDisposable StartRecoveryCheck(Exception ex, Action recoveryConfirmation)
            {
                Cause = ex;
                recoveryConfirmation();
                return System.Reactive.Disposables.Disposable.Empty;
            }
        }

        [Fact]
        public async Task Api_breaker_opens_on_a_connectivity_failure_but_not_on_other_errors()
        {
            var breaker = new ApiCircuitBreaker(new ImmediateRecovery(), new NoLogging());

            await Assert.ThrowsAsync<ArgumentException>(() => breaker.Execute(() => throw new ArgumentException()));
            Assert.Equal(CircuitState.Closed, breaker.State.Value);

            await Assert.ThrowsAsync<CircuitOpenedException>(() => breaker.Execute(() => throw new InternetUnavailableException()));
            Assert.Equal(CircuitState.Open, breaker.State.Value);

            var called = false;
            await Assert.ThrowsAsync<CircuitOpenException>(() => breaker.Execute(() => { called = true; return Task.CompletedTask; }));
            Assert.False(called);

            breaker.Reset();
            Assert.Equal(CircuitState.Closed, breaker.State.Value);
        }

        [Fact]
        public async Task After_the_break_the_reset_strategy_closes_the_circuit()
        {
            var strategy = new ImmediateRecovery();
            var breaker = new StrategicResetCircuitBreaker(strategy, ex => ex is TimeoutException, 1, TimeSpan.FromMilliseconds(100), new NoLogging());

            await Assert.ThrowsAsync<CircuitOpenedException>(() => breaker.Execute(() => throw new TimeoutException()));
            Assert.Equal(CircuitState.Open, breaker.State.Value);

            // A call while open is refused, but reading the state lets Polly move to half-open
            // should its own timer have fired a moment before the break ended.
            for (var i = 0; i < 50 && breaker.State.Value != CircuitState.Closed; i++)
            {
                await Task.Delay(50);
                try { await breaker.Execute(() => Task.CompletedTask); } catch (CircuitOpenException) { }
            }

            Assert.Equal(CircuitState.Closed, breaker.State.Value);
            Assert.IsType<TimeoutException>(strategy.Cause);
            Assert.Equal(5, await breaker.Execute(() => Task.FromResult(5)));
        }
    }
}
