/*
 * State subject that freezes once a terminal value is set: after any value listed at construction
 * has been published, later SetValue calls are ignored.
 */
using System.Linq;

namespace NIRS_brineLix_App.Models.Observable
{
    public class TerminalStateSubject<T> : StateSubject<T>
    {
        #region Member Variables

        private readonly T[] _terminalValues;

        private bool _isStateTerminated;
        private readonly object _lock = new();

        #endregion

        #region Constructor

        public TerminalStateSubject(T value, params T[] terminalValues) : base(value)
        {
            // ToArray copies the params array, so changes the caller makes to its own array
            // afterward have no effect.
            _terminalValues = terminalValues.ToArray();
        }
        #endregion

        #region SetValue

        public override void SetValue(T value)
        {
            lock(_lock)
            {
                if (_isStateTerminated)
                {
                    return;
                }
                // The check and the flag are set under the lock, so once one call marks
                // termination every later call returns without publishing. Example: with terminal
                // value Done, setting Running, Done, Running publishes Running and Done only. The
                // constructor's starting value is never tested.
                _isStateTerminated = _terminalValues.Contains(value);
            }
            base.SetValue(value);
        }
        #endregion
    }
}
