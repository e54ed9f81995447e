/*
 * Runs async actions through a circuit whose state is observable; Isolate and Reset act on the
 * circuit directly.
 */
using NIRS_brineLix_App.Models.Observable;

using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Models.Resilience
{
    public interface ICircuitBreaker
    {
        IObservableState<CircuitState> State { get; }

        void Isolate();

        void Reset();

        Task Execute(Func<Task> action);

        Task<T> Execute<T>(Func<Task<T>> action);
    }


}
