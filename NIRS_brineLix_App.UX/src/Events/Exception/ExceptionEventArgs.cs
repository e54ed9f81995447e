/*
 * Wraps an exception for event handlers; the constructor rejects null through Preconditions, so
 * Exception is never null.
 */
using System;

namespace NIRS_brineLix_App.UX.Events.Exception
{
    public class ExceptionEventArgs : System.EventArgs
    {
        public ExceptionEventArgs(System.Exception ex)
        {
            Preconditions.ThrowIfNull(ex, nameof(ex));
            
            Exception = ex;
        }

        public System.Exception Exception { get; }
    }
}
