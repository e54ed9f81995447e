/*
 * Network transport kinds; Unknown is zero and therefore the default value.
 */
namespace NIRS_brineLix_App.Models.DeviceConnectivity
{
    public enum NetworkProfile
    {
        Unknown,
        Bluetooth,
        Cellular,
        Ethernet,
        Wifi
    }
}
