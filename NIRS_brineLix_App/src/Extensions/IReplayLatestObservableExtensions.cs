/*
 * Returns a new ReplayLatestObservable around the given source instead of the source itself; a
 * null source is rejected up front.
 */
using NIRS_brineLix_App.Models.Observable;

namespace NIRS_brineLix_App.Extensions
{
    public static class IReplayLatestObservableExtensions
    {
        public static IReplayLatestObservable<TSource> AsReplayLatestObservable<TSource>(
            this IReplayLatestObservable<TSource> @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            return new ReplayLatestObservable<TSource>(@this);
        }
    }
}
