// Stand-in for Android.OS.Handler (Mono.Android): runs posted work after its delay on a pool thread.
using System;
using System.Threading.Tasks;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        public bool PostDelayed(Action action, long delayMillis)
        {
            Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => action(), TaskScheduler.Default);
            return true;
        }
    }
}
