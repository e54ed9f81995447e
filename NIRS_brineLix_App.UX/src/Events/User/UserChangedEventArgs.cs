/*
 * Passes the changed tokenized user to handlers; the value is not checked and may be null.
 */
using NIRS_brineLix_App.Models.User;

namespace NIRS_brineLix_App.UX.Events.User
{
    public class UserChangedEventArgs : System.EventArgs
    {
        public UserChangedEventArgs(TokenizedUser user)
        {
            User = user;
        }
        
        public TokenizedUser User { get; }
    }
}
