// Stand-in for the Android head and renderer: the app's single UI thread (Android's main looper). Actions and
// timers run on it one at a time; it is the thread's SynchronizationContext, so awaits on it come back to it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace NIRS_brineLix_Mobile.Host
{
    public sealed class UiLoop : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly HashSet<Timer> _timers = new HashSet<Timer>();
        private readonly Thread _thread;

        public UiLoop()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        /// <summary>Runs on the UI thread whenever the queue has been quiet for a moment, and after errors.</summary>
        public Action Idle { get; set; }

        public Action<Exception> Error { get; set; } = ex => Console.Error.WriteLine(ex);

        public bool IsCurrent => Thread.CurrentThread == _thread;

        public void Post(Action action) => _queue.Add(action);

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }

            using var done = new ManualResetEventSlim();
            Exception error = null;
            Post(() =>
            {
                try { d(state); }
                catch (Exception ex) { error = ex; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null)
                throw new InvalidOperationException("UI action failed", error);
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Calls back on the UI thread after each interval for as long as the callback returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                    return;
                }

                lock (_timers)
                    _timers.Remove(timer);
                timer.Dispose();
            }));
            lock (_timers)
                _timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        private void Run()
        {
            SetSynchronizationContext(this);
            var lastIdle = DateTime.UtcNow;
            while (true)
            {
                if (_queue.TryTake(out var action, 50))
                {
                    try { action(); }
                    catch (Exception ex) { Error(ex); }
                }

                if (_queue.Count == 0 && DateTime.UtcNow - lastIdle > TimeSpan.FromMilliseconds(150))
                {
                    lastIdle = DateTime.UtcNow;
                    try { Idle?.Invoke(); }
                    catch (Exception ex) { Error(ex); }
                }
            }
        }
    }
}
