/*
 * State subject whose subscribers see each change only once: every subscription filters the
 * underlying behavior subject so consecutive equal values are dropped.
 */
using System;
using System.Reactive.Linq;

namespace NIRS_brineLix_App.Models.Observable
{
    public class DistinctStateSubject<T> : StateSubject<T>
    {
        #region Constructor
        public DistinctStateSubject(T value) : base(value) { }
        #endregion

        #region IObservable<T>
        public override IDisposable Subscribe(IObserver<T> observer)
        {
            // Filtering happens per subscription, so Value and SetValue on the base class still
            // see every write, even repeats.
            return _subject.DistinctUntilChanged().Subscribe(observer);
        }
        #endregion
    }
}
