/*
 * Maps the app's hardware connection type onto the HAL library's connection type, one case for
 * each of the four app values, so app-side code can hand its own enum to the HAL.
 */
using System;
using NIRS_brinelix_HAL.Base;
using App_ConnectionType = NIRS_brineLix_App.Models.Hardware.ConnectionType;

namespace NIRS_brineLix_App.Adapter.HAL.Conversion
{
    internal class AppToHalConverter : IAppToHalConverter
    {
        public ConnectionType ConvertToConnectionType(Models.Hardware.ConnectionType connectionType)
        {
            switch (connectionType)
            {
                case Models.Hardware.ConnectionType.None:
                    return ConnectionType.NONE;
                case Models.Hardware.ConnectionType.CDC:
                    return ConnectionType.CDC;
                case Models.Hardware.ConnectionType.BLE:
                    return ConnectionType.BLE;
                case Models.Hardware.ConnectionType.USB:
                    return ConnectionType.USB;
                default:
                    // Any value outside the four named cases, such as an integer cast to the enum,
                    // throws ArgumentException instead of falling back to NONE.
                    throw new ArgumentException($"{connectionType} is not a member of enum {nameof(App_ConnectionType)}", nameof(connectionType));
            }
        }
    }
}
