/*
 * Runs an asynchronous callback on the base executor's timer and routes any exception from it to
 * an asynchronous handler. The tick is counted only after the handler's task completes.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Automation;

namespace NIRS_brineLix_App.Services.Automation
{
    public class AsyncAutomationExecutor : AutomationExecutor, IAsyncAutomationExecutor
    {
        public Func<Task> Callback { get; }

        public Func<Exception, Task> OnException { get; }

        public AsyncAutomationExecutor(Func<Task> callback, Func<Exception, Task> onException, Action onFinished, AutomationSettings settings)
            : base(onFinished, settings)
        {
            Preconditions.ThrowIfNull(callback, nameof(callback));
            Preconditions.ThrowIfNull(onException, nameof(onException));

            Callback = callback;
            OnException = onException;
            // Called after both delegates are assigned, because the timer may fire as soon as it
            // is started.
            Start();
        }

        /// <summary>
        /// Awaiting the callback lets faults of the returned task reach the handler, not only
        /// exceptions thrown synchronously.
        /// </summary>
        protected override async Task Execute()
        {
            try
            {
                await Callback();
            }
            catch (Exception ex)
            {
                await OnException(ex);
            }
        }
    }
}
