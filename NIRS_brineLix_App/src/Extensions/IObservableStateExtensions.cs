/*
 * Wraps an observable state in a new ObservableState instead of returning the state itself, and
 * rejects a null source first.
 */
using NIRS_brineLix_App.Models.Observable;

namespace NIRS_brineLix_App.Extensions
{
    public static class IObservableStateExtensions
    {
        public static IObservableState<TSource> AsObservableState<TSource>(
            this IObservableState<TSource> @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            return new ObservableState<TSource>(@this);
        }
    }
}
