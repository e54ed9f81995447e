/*
 * Moves work onto the UI thread by checking the delegate and handing it to
 * Xamarin.Essentials.MainThread. The fire-and-forget overload returns once the work is queued.
 * Each awaited overload finishes only after the delegate has run, so its result or exception
 * reaches the caller.
 */
using NIRS_brineLix_App.Services.Thread;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NIRS_brineLix_App.Platform.ApplicationModel
{
    public class MainThread : IMainThread
    {
        public void BeginInvokeOnMainThread(Action action)
        {
            Preconditions.ThrowIfNull(action, nameof(action));

            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(action);
        }

        public async Task InvokeOnMainThreadAsync(Action action)
        {
            Preconditions.ThrowIfNull(action, nameof(action));

            await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(action);
        }

        public async Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            Preconditions.ThrowIfNull(func, nameof(func));

            return await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(func);
        }

        /// <summary>
        /// The delegate's own task is awaited as well, so this completes when that asynchronous
        /// work has finished, not merely once it has started.
        /// </summary>
        public async Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            Preconditions.ThrowIfNull(funcTask, nameof(funcTask));

            await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(funcTask);
        }

        public async Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            Preconditions.ThrowIfNull(funcTask, nameof(funcTask));

            return await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(funcTask);
        }
    }
}
