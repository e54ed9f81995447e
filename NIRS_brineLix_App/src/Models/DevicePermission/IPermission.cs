using System.Threading.Tasks;

namespace NIRS_brineLix_App.Models.DevicePermission
{
    /// <summary>
    /// Failures in either call surface as PermissionStatus.Unknown rather than as exceptions.
    /// </summary>
    public interface IPermission
    {
        /// <summary>
        /// Checks if the permission is already granted. This method does not show a prompt to the user.
        /// </summary>
        Task<PermissionStatus> CheckStatus();
        
        /// <summary>
        /// Requests the user to grant this permission. This will nothing if the permission
        /// has already been granted.
        /// Depending on platform it might trigger an in-app prompt or ask the user to open a page
        /// in system settings.
        /// </summary>
        Task<PermissionStatus> Request();
    }
}
