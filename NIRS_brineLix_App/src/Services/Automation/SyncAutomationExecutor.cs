/*
 * Runs a synchronous callback on the base executor's timer and passes any exception from it to a
 * synchronous handler. It returns a completed task so the base class can await it like the
 * asynchronous variant.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Automation;

namespace NIRS_brineLix_App.Services.Automation
{
    public class SyncAutomationExecutor : AutomationExecutor, ISyncAutomationExecutor
    {
        public Action Callback { get; }

        public Action<Exception> OnException { get; }

        public SyncAutomationExecutor(Action callback, Action<Exception> onException, Action onFinished, AutomationSettings settings)
            : base(onFinished, settings)
        {
            Preconditions.ThrowIfNull(callback, nameof(callback));
            Preconditions.ThrowIfNull(onException, nameof(onException));

            Callback = callback;
            OnException = onException;
            // Placed last so no tick can run before Callback and OnException are set.
            Start();
        }

        protected override Task Execute()
        {
            try
            {
                Callback();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            return Task.CompletedTask;
        }
    }
}
