using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Models.DevicePermission
{
    /// <summary>
    /// Numeric order is not severity order: Rejected (3) is milder than Denied (2) yet larger, so
    /// compare members exactly, not by range.
    /// </summary>
    public enum PermissionStatus
    {
        /// <summary>
        /// Sits below Unknown, so default(PermissionStatus) is Unknown, not Disabled.
        /// </summary>
        Disabled = -1,

        /// <summary>
        /// Unknown permission status. This values is also default if the execution fails. Used for omitting the exception throw.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// On iOS, the user has denied the permission and you may no longer
        /// ask for that permission because it is determined by some system
        /// policy. Possible cases for this are the user has history of denial, 
        /// or it has been blacklisted as an App Store rule.
        /// </summary>
        Locked = 1,

        /// <summary>
        /// Permission has been denied by the user. The user will need to grant
        /// this permission via system settings.
        /// </summary>
        Denied = 2,

        /// <summary>
        /// Permission has been denied by the user, but the user has not checked
        /// the Don't ask again checkbox. On iOS, this is the same as the
        /// Denied permission.
        /// </summary>
        Rejected = 3,

        /// <summary>
        /// On iOS this is used when location use is only authorized while using the
        /// app. PermissionStatus.Granted means location use is authorized for all
        /// use cases.
        /// </summary>
        Constricted = 4,

        /// <summary>
        /// Permission has been granted.
        /// </summary>
        Granted = 5,
        /// <summary>
        /// The platform layer's names for the states above.
        /// </summary>
        Restricted = Locked,
        Unavailable = Disabled,
        DeniedForever = Denied,
        RationaleNeeded = Rejected
    }
}
