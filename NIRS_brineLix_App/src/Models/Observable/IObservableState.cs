/*
 * An observable that also exposes its current value through Value.
 */
using System;

namespace NIRS_brineLix_App.Models.Observable
{
    public interface IObservableState<T> : IObservable<T>
    {
        T Value { get; }
    }
}
