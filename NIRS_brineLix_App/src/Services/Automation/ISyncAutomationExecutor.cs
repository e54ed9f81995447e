/*
 * Extends the automation executor with a synchronous callback and exception handler.
 */
using System;

namespace NIRS_brineLix_App.Services.Automation {

    public interface ISyncAutomationExecutor : IAutomationExecutor {
        Action Callback { get; }
        Action<Exception> OnException { get; }
    }

}
