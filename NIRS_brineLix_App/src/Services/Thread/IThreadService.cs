/*
 * Runs work on the main thread, either fire-and-forget through BeginInvokeOnMainThread or as
 * awaitable calls. Overloads cover actions, values and async functions.
 */
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Services.Thread {

    public interface IThreadService {
        void BeginInvokeOnMainThread(Action action);

        Task InvokeOnMainThreadAsync(Action action);

        Task<T> InvokeOnMainThreadAsync<T>(Func<T> func);

        Task InvokeOnMainThreadAsync(Func<Task> funcTask);

        Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask);
    }

}
