namespace NIRS_brineLix_App.Models.Resilience
{
    public partial class StrategicResetCircuitBreaker
    {
        /// <summary>
        /// Called by Polly when the break has elapsed. No trial call is let through (see
        /// ThrowIfCircuitNotClosed); the reset strategy checks for recovery instead and resets the
        /// circuit once it confirms.
        /// </summary>
        private void OnHalfOpen()
        {
            _loggingService.LogDebug(circuitHalfOpened);
            _recoveryCheck?.Dispose();
            _recoveryCheck = _exceptionCausingBreak is null ? null : _resetStrategy.StartRecoveryCheck(_exceptionCausingBreak, Reset);
        }
    }
}
