/*
 * Immutable event data with one flag; unlike its siblings, it does not derive from EventArgs.
 */
namespace NIRS_brineLix_App.Events.ScriptMode
{
    public class ExecutionStateChangedEventArgs
    {
        public bool IsExecuting { get; }

        public ExecutionStateChangedEventArgs(bool isExecuting)
        {
            IsExecuting = isExecuting;
        }
    }
}
