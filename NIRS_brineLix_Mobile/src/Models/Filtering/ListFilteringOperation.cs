/*
 * Runs one delayed, cancellable filtering pass. Start may run only once: it requires Status to be
 * Created and then sets it to Started. It waits out the delay on a token this instance owns. A
 * continuation then either filters and reports the result, or records the cancellation or fault. A
 * second continuation then disposes the token source. Cancel may be called at any time, including
 * after the pass has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App;

namespace NIRS_brineLix_Mobile.Models.Filtering
{
    public class ListFilteringOperation<TItems>
    {
        public FilteringOperationStatus Status { get; private set; }

        /// <summary>
        /// Owned by this operation. It is disposed after the pass ends, which is why both Cancel
        /// and cleanup catch ObjectDisposedException.
        /// </summary>
        private readonly System.Threading.CancellationTokenSource _cts = new System.Threading.CancellationTokenSource();

        /// <summary>
        /// With a zero delay, filtering still happens, but inside the continuation rather than
        /// inline. If Cancel ran before Start, the delay task is already canceled, so the status
        /// becomes Canceled and onCompleted is never called.
        /// </summary>
        public async Task Start(ICollection<TItems> items, Func<TItems, bool> predicate, Action<List<TItems>> onCompleted, TimeSpan delay)
        {
            Preconditions.ThrowIfNull(items, nameof(items));
            Preconditions.ThrowIfNull(predicate, nameof(predicate));
            Preconditions.ThrowIfNull(onCompleted, nameof(onCompleted));
            Preconditions.ThrowIfTimeSpanIsNegative(delay, nameof(delay));

            StatusIsOKToStart();

            try
            {
                // This is set before awaiting, so a second Start call made during the delay fails
                // the Created check.
                Status = FilteringOperationStatus.Started;

                // The delay holds no pool thread. Cancelling ends it early, whether or not it has
                // already begun.
                await (Task.Delay(delay, _cts.Token)
                .ContinueWith(OnFilteringFinished)
                .ContinueWith(CleanupResources));
            }
            catch (TaskCanceledException)
            {
                return;
            }

            void StatusIsOKToStart()
            {
                if (Status != FilteringOperationStatus.Created) throw new InvalidOperationException("Search has already been started");
            }

            // ContinueWith without options runs this continuation for every outcome of the delay,
            // so this switch is where cancellation is turned into a status.
            void OnFilteringFinished(Task task)
            {
                switch (task.Status)
                {
                    case TaskStatus.RanToCompletion:
                        // Filtering runs over the items only after the delay, so the predicate
                        // sees the collection as it is at that moment. The status becomes Finished
                        // before onCompleted is called.
                        List<TItems> filteredItem = items.Where(item => predicate(item)).ToList();
                        Status = FilteringOperationStatus.Finished;
                        onCompleted(filteredItem);
                        break;
                    case TaskStatus.Canceled:
                        Status = FilteringOperationStatus.Canceled;
                        break;
                    default:
                        Status = FilteringOperationStatus.Faulted;
                        break;
                }
            }

            // This runs after OnFilteringFinished, so the token source stays alive for the whole
            // delay.
            void CleanupResources(Task task)
            {
                try
                {
                    _cts.Dispose();
                }
                catch (ObjectDisposedException)
                {}
            }
        }

        /// <summary>
        /// Calling this after cleanup does nothing, because the exception from the disposed source
        /// is caught. Calling it during the delay ends the delay early and leads to the Canceled
        /// status.
        /// </summary>
        public void Cancel()
        {
            try
            {
                _cts.Cancel();
            }
            catch (ObjectDisposedException)
            {}
        }
    }
}
