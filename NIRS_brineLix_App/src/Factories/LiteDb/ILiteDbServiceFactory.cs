/*
 * Creates LiteDb services at three scopes: common, per given user, and user session, which takes
 * no user.
 */
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.LiteDb;

namespace NIRS_brineLix_App.Factories.LiteDb
{
    public interface ILiteDbServiceFactory
    {
        ILiteDbService CreateCommonLiteDbService();

        ILiteDbService CreateUserLiteDbService(User user);

        ILiteDbService CreateUserSessionLiteDbService();
    }
}
