/*
 * Signals an unregistered user, always under APP4001_User_UnregisteredUser; the constructor spells
 * out System.Exception because this file imports no System namespace.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.User
{
    public class UnregisteredUserException : ErrorException
    {
        public UnregisteredUserException() : this(null)
        {
        }

        public UnregisteredUserException(System.Exception innerException)
            : base(ErrorIdentifier.APP4001_User_UnregisteredUser, innerException)
        {
        }
    }
}
