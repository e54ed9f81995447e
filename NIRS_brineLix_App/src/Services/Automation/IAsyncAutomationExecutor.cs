/*
 * Extends the automation executor with a Task-returning callback and a Task-returning exception
 * handler.
 */
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Services.Automation {

    public interface IAsyncAutomationExecutor : IAutomationExecutor {
        Func<Task> Callback { get; }
        Func<Exception, Task> OnException { get; }
    }

}
