/*
 * Base for repeating jobs driven by a timer. The constructor builds a disabled timer, and derived
 * constructors enable it with Start. Each tick runs Execute, counts it under a lock, and disposes
 * the timer then calls OnFinished once the target count is reached. A target of zero finishes
 * during construction, before any timer exists.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Automation;

namespace NIRS_brineLix_App.Services.Automation
{
    public abstract class AutomationExecutor : IAutomationExecutor
    {
        private readonly Timer _timer;
        private int _tickCount;
        private readonly object _countLock = new object();

        public Action OnFinished { get; }

        public AutomationSettings Settings { get; }

        public int PerformedNumberOfExecutions { get; private set; }

        public int TargetNumberOfExecutions => Settings.TargetNumberOfExecutions;

        public bool ExecutionsRemaining => Settings.IsInfinite
                                           || PerformedNumberOfExecutions < TargetNumberOfExecutions;

        public bool Finished { get; private set; }

        protected AutomationExecutor(Action onFinished, AutomationSettings settings)
        {
            Preconditions.ThrowIfNull(onFinished, nameof(onFinished));
            Preconditions.ThrowIfNull(settings, nameof(settings));

            OnFinished = onFinished;
            Settings = settings;

            // Abort runs inside the base constructor, so OnFinished fires before the derived
            // constructor body. _timer stays null and Start does nothing.
            if (Settings.TargetNumberOfExecutions == 0)
            {
                Abort();
                return;
            }

            // Ticks are async void callbacks and can overlap when Execute outlasts the interval.
            _timer = new Timer(async o =>
            {
                // Caps how many ticks may begin. With a target of 3, ticks one to three run and a
                // fourth that fires before disposal returns at once.
                if (!Settings.IsInfinite && Interlocked.Increment(ref _tickCount) > TargetNumberOfExecutions)
                {
                    return;
                }

                await Execute();

                bool reachedTarget;
                lock (_countLock)
                {
                    PerformedNumberOfExecutions++;
                    reachedTarget = !ExecutionsRemaining;
                }

                if (reachedTarget)
                {
                    Abort();
                    return;
                }
            }, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Derived constructors call this last, so that no tick runs before their callbacks are set.
        /// </summary>
        protected void Start()
        {
            _timer?.Change(Settings.StartDelay, Settings.ExecutionInterval);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Finished guards against disposing twice, including the call made by Abort.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (Finished)
            {
                return;
            }

            if (disposing)
            {
                _timer?.Dispose();
            }

            Finished = true;
        }

        private void Abort()
        {
            Dispose();
            OnFinished();
        }

        protected abstract Task Execute();
    }
}
