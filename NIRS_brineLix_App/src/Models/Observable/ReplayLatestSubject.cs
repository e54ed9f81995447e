/*
 * Subject that remembers only the most recent value. All pushes go to a ReplaySubject with buffer
 * size one, so each new subscriber first receives the last value, if one was pushed, and then live
 * values.
 */
using System;
using System.Reactive.Subjects;

namespace NIRS_brineLix_App.Models.Observable
{
    public class ReplayLatestSubject<T> : ISubject<T>, IReplayLatestObservable<T>
    {
        #region Member Variables

        /// <summary>
        /// Unlike a behavior subject there is no initial value, so a subscriber that arrives before
        /// the first OnNext receives nothing until one arrives.
        /// </summary>
        private readonly ReplaySubject<T> _subject = new(bufferSize: 1);

        #endregion 

        #region ISubject<T>

        public void OnCompleted()
        {
            _subject.OnCompleted();
        }

        public void OnError(Exception error)
        {
            _subject.OnError(error);
        }

        public void OnNext(T value)
        {
            _subject.OnNext(value);
        }

        #endregion 

        #region IObservable<T>

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _subject.Subscribe(observer);
        }

        #endregion
    }
}
