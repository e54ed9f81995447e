/*
 * Read-only wrapper around another observable state. The current value and subscriptions are
 * forwarded unchanged, so a holder of this object can observe the state but cannot reach setters
 * or other members of the wrapped instance through it.
 */
using System;

namespace NIRS_brineLix_App.Models.Observable
{
    public class ObservableState<T> : IObservableState<T>
    {
        #region Member Variables

        private readonly IObservableState<T> _observableState;

        #endregion

        #region Constructors

        public ObservableState(IObservableState<T> observableState)
        {
            Preconditions.ThrowIfNull(observableState, nameof(observableState));

            _observableState = observableState;
        }
        #endregion

        #region IObservableState<T>

        public T Value => _observableState.Value;

        #endregion

        #region IObservable<T>

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _observableState.Subscribe(observer);
        }

        #endregion
    }
}
