/*
 * Maps a connection type to a display label. CDC and USB both show as "USB", and any other value
 * gives an empty string.
 */
namespace NIRS_brineLix_App.Models.Hardware
{
    public static class ConnectionTypeExtension
    {
        public static string ToDisplayString(this ConnectionType connectionType)
        {
            switch (connectionType)
            {
                case ConnectionType.BLE: return "BLE";
                case ConnectionType.CDC: return "USB";
                case ConnectionType.USB: return "USB";
                default: return "";
            }
        }
    }
}
