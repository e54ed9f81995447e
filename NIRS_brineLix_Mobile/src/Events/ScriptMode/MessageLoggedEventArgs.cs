/*
 * Event data holding a single logged message text, which is passed to Preconditions.ThrowIfNull
 * before being stored.
 */
using NIRS_brineLix_App;

namespace NIRS_brineLix_Mobile.Events.ScriptMode
{
    public class MessageLoggedEventArgs
    {
        public string Message { get; }

        public MessageLoggedEventArgs(string message)
        {
            Preconditions.ThrowIfNull(message, nameof(message));
            
            Message = message;
        }
    }
}
