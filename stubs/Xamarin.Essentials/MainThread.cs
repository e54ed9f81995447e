// Stand-in for Xamarin.Essentials.MainThread. The host plugs its UI loop in through Dispatcher and
// IsMainThreadProvider; without a host every thread counts as the main thread and actions run inline.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        /// <summary>Posts an action onto the host's UI loop.</summary>
        public static Action<Action> Dispatcher { get; set; } = action => ThreadPool.QueueUserWorkItem(_ => action());

        /// <summary>Tells whether the caller runs on the host's UI loop.</summary>
        public static Func<bool> IsMainThreadProvider { get; set; }

        public static bool IsMainThread => IsMainThreadProvider?.Invoke() ?? true;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                Dispatcher(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action) =>
            Run(() =>
            {
                action();
                return Task.FromResult(true);
            });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func) => Run(() => Task.FromResult(func()));

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) =>
            Run(async () =>
            {
                await funcTask();
                return true;
            });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) => Run(funcTask);

        private static Task<T> Run<T>(Func<Task<T>> funcTask)
        {
            if (IsMainThread)
            {
                try
                {
                    return funcTask();
                }
                catch (Exception ex)
                {
                    return Task.FromException<T>(ex);
                }
            }

            var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Dispatcher(async () =>
            {
                try
                {
                    completion.TrySetResult(await funcTask());
                }
                catch (Exception ex)
                {
                    completion.TrySetException(ex);
                }
            });
            return completion.Task;
        }
    }
}
