// Stand-in for Android.Util.Log (Mono.Android): logcat lines go to the trace listeners.
using System.Diagnostics;

namespace Android.Util
{
    public static class Log
    {
        public static int Info(string tag, string msg) => Write("I", tag, msg);

        public static int Error(string tag, string msg) => Write("E", tag, msg);

        private static int Write(string priority, string tag, string msg)
        {
            Trace.WriteLine(priority + "/" + tag + ": " + msg);
            return msg.Length;
        }
    }
}
