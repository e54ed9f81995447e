/*
 * Logs on silently or interactively, each reporting its result as a bool.
 */
using System.Threading.Tasks;

namespace NIRS_brineLix_App.UX.Helpers.Logon
{
    public interface ILogonProcessHandler
    {
        Task<bool> ExecuteSilentLogon();

        Task<bool> ExecuteInteractiveLogon();
    }
}
