/*
 * Maps the app's connection type to the HAL's; the connection manager uses it before searching and
 * connecting.
 */
using NIRS_brineLix_App.Models.Hardware;

using HAL_ConnectionType = NIRS_brinelix_HAL.Base.ConnectionType;

namespace NIRS_brineLix_App.Adapter.HAL.Conversion
{
    internal interface IAppToHalConverter
    {
        HAL_ConnectionType ConvertToConnectionType(ConnectionType connectionType);
    }
}
