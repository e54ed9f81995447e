/*
 * Connection kinds with fixed numeric values; None is zero and therefore the default.
 */
namespace NIRS_brineLix_App.Models.Hardware
{
    public enum ConnectionType
    {
        None = 0, CDC = 1, BLE = 2, USB = 3
    }

}
