/*
 * Stores, reads and removes the latest user and the user token; storing and reading are async, and
 * removal is synchronous.
 */
using NIRS_brineLix_App.Models.User;

using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.User
{
    public interface IUserRepository
    {
        Task StoreLatestUser(Models.User.User user);

        Task<Models.User.User> GetLatestUser();

        void RemoveLatestUser();

        Task StoreCtsUserToken(CtsUserToken ctsUserToken);

        Task<CtsUserToken> GetCtsUserToken();

        void RemoveCtsUserToken();
    }
}
