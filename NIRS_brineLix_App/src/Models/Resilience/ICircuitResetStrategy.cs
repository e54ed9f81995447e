/*
 * Starts a recovery check after an exception and returns a disposable handle.
 */
using System;

namespace NIRS_brineLix_App.Models.Resilience
{
    public interface ICircuitResetStrategy
    {
        IDisposable StartRecoveryCheck(Exception ex, Action recoveryConfirmation);
    }
}
