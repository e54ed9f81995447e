/*
 * Combines a caller's cancellation token with an internal timer, so that one token fires on
 * whichever comes first: the timeout or the outside cancellation. The constructor starts the timer
 * straight away, so the timeout runs from construction rather than from first use of Token. After
 * cancellation, HasTimedOut tells the two causes apart, and Dispose releases both sources.
 */
using System;
using System.Threading;

namespace NIRS_brineLix_App.Models.Threading
{
    public class CancellationTokenSourceWithTimout
        : IDisposable
    {
        private readonly CancellationTokenSource _cts;

        private readonly CancellationTokenSource _timeoutTokenSource;

        private bool _disposed;

        public CancellationTokenSourceWithTimout(TimeSpan timeout, CancellationToken cancellationToken)
        {
            _timeoutTokenSource = new CancellationTokenSource();
            _timeoutTokenSource.CancelAfter(timeout);

            _cts = CancellationTokenSource.CreateLinkedTokenSource(_timeoutTokenSource.Token, cancellationToken);
        }

        public CancellationToken Token => _cts.Token;

        /// <summary>
        /// Reads only the timer source, so it stays false when the cancellation came through the
        /// caller's token.
        /// </summary>
        public bool HasTimedOut => _timeoutTokenSource.IsCancellationRequested;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed) {
                if (disposing) {
                    // Dispose managed state (managed objects).
                    _cts.Dispose();
                    _timeoutTokenSource.Dispose();
                }

                _disposed = true;
            }
        }
    }
}
