// Stand-in for Android.OS.Handler (Mono.Android): runs posted work after its delay on a pool thread.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        private CancellationTokenSource _pending = new CancellationTokenSource();

        public bool PostDelayed(Action action, long delayMillis)
        {
            var pending = _pending.Token;
            Task.Delay(TimeSpan.FromMilliseconds(delayMillis), pending)
                .ContinueWith(_ => action(), pending, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
            return true;
        }

        // A null token removes every callback still waiting.
        public void RemoveCallbacksAndMessages(Java.Lang.Object? token)
        {
            Interlocked.Exchange(ref _pending, new CancellationTokenSource()).Cancel();
        }
    }
}
