using System;

namespace NIRS_brineLix_App.Models.Observable
{
    /// <summary>
    /// An observable that hands each new subscriber the latest value, if there is one yet.
    /// </summary>
    public interface IReplayLatestObservable<out T> : IObservable<T>
    {
    }
}
