/*
 * Async execution contracts taking one or two contravariant arguments and returning a result.
 */
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Models.Resilience
{
    public interface IExecutor<in T, TResult>
    {
        Task<TResult> Execute(T arg);
    }

    public interface IExecutor<in T1, in T2, TResult>
    {
        Task<TResult> Execute(T1 arg1, T2 arg2);
    }
}
