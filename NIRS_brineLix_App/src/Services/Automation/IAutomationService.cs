/*
 * Starts automation executors. The two overloads differ only in taking synchronous or
 * Task-returning callbacks and exception handlers, and they return the matching sync or async
 * executor; onFinished is a plain Action in both.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Automation;

namespace NIRS_brineLix_App.Services.Automation {

    public interface IAutomationService {
        ISyncAutomationExecutor StartExecutor(Action callback, Action<Exception> onException, Action onFinished, AutomationSettings settings);
        IAsyncAutomationExecutor StartExecutor(Func<Task> callback, Func<Exception, Task> onException, Action onFinished, AutomationSettings settings);
    }

}
