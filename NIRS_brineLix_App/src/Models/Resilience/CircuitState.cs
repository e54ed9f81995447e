/*
 * Circuit breaker states, adding Isolated to the usual closed, open and half-open.
 */
namespace NIRS_brineLix_App.Models.Resilience
{
    public enum CircuitState
    {
        Closed,
        Open,
        HalfOpen,
        Isolated
    }
}
