/*
 * Holds a current value and publishes changes to it. A BehaviorSubject seeded at construction
 * keeps Value readable at any time and hands the current value to each new subscriber. Setting,
 * completing and subscribing are virtual so subclasses can filter writes or subscriptions.
 */
using System;
using System.Reactive.Subjects;

namespace NIRS_brineLix_App.Models.Observable
{
    public class StateSubject<T> : IObservableState<T>
    {
        #region Member Variables

        /// <summary>
        /// Protected so subclasses can subscribe to filtered views of the same subject, as
        /// DistinctStateSubject does.
        /// </summary>
        protected readonly BehaviorSubject<T> _subject;

        #endregion

        #region Constructor

        public StateSubject(T value)
        {
            _subject = new BehaviorSubject<T>(value);
        }
        #endregion

        #region SetValue

        public T Value => _subject.Value;

        public virtual void SetValue(T value)
        {
            _subject.OnNext(value);
        }

        public virtual void Complete()
        {
            _subject.OnCompleted();
        }
        #endregion

        #region IObservable<T>

        public virtual IDisposable Subscribe(IObserver<T> observer)
        {
            return _subject.Subscribe(observer);
        }

        #endregion 
    }
}
