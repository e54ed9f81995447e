/*
 * Creates and immediately starts executors, one for synchronous and one for asynchronous
 * callbacks. Every argument is checked for null before construction. The returned executor is
 * already running, and the caller must dispose it to stop further ticks.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Automation;

namespace NIRS_brineLix_App.Services.Automation
{
    public class AutomationService : IAutomationService
    {
        public ISyncAutomationExecutor StartExecutor(Action callback, Action<Exception> onException, Action onFinished,
            AutomationSettings settings)
        {
            Preconditions.ThrowIfNull(callback, nameof(callback));
            Preconditions.ThrowIfNull(onException, nameof(onException));
            Preconditions.ThrowIfNull(onFinished, nameof(onFinished));
            Preconditions.ThrowIfNull(settings, nameof(settings));

            return new SyncAutomationExecutor(callback, onException, onFinished, settings);
        }
        public IAsyncAutomationExecutor StartExecutor(Func<Task> callback, Func<Exception, Task> onException, Action onFinished,
            AutomationSettings settings)
        {
            Preconditions.ThrowIfNull(callback, nameof(callback));
            Preconditions.ThrowIfNull(onException, nameof(onException));
            Preconditions.ThrowIfNull(onFinished, nameof(onFinished));
            Preconditions.ThrowIfNull(settings, nameof(settings));

            return new AsyncAutomationExecutor(callback, onException, onFinished, settings);
        }
    }
}
