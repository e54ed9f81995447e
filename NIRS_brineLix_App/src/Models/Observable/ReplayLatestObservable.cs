/*
 * Read-only wrapper around a replay-latest observable. Subscriptions are forwarded unchanged, so
 * callers get the same replay behavior as the wrapped source without access to its other members,
 * such as OnNext.
 */
using System;

namespace NIRS_brineLix_App.Models.Observable
{
    public class ReplayLatestObservable<T> : IReplayLatestObservable<T>
    {
        #region Member Variables

        private readonly IReplayLatestObservable<T> _observable;

        #endregion

        #region Constructors

        public ReplayLatestObservable(IReplayLatestObservable<T> observable)
        {
            Preconditions.ThrowIfNull(observable, nameof(observable));

            _observable = observable;
        }
        #endregion

        #region IObservable<T>

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _observable.Subscribe(observer);
        }

        #endregion
    }
}
