/*
 * Network access levels; Unknown is zero and therefore the default value.
 */
namespace NIRS_brineLix_App.Models.DeviceConnectivity
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }
}
