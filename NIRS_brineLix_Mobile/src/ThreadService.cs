using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_Mobile
{
    /// <summary>
    /// Runs work off the UI thread.
    /// </summary>
    public static class ThreadService
    {
        public static Task ExecuteInBackgroundAsync(Func<Task> function) => Task.Run(function);
    }
}
