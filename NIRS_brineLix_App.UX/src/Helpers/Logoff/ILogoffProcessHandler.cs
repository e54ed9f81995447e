/*
 * Logs off silently, interactively, or with deactivation; the last two report their result as a
 * bool.
 */
using System.Threading.Tasks;

namespace NIRS_brineLix_App.UX.Helpers.Logoff
{
    public interface ILogoffProcessHandler
    {
        Task ExecuteSilentLogoff();

        Task<bool> ExecuteInteractiveLogoff();

        Task<bool> DeactivateAndLogOff();
    }
}
