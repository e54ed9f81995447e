using System;
using NIRS_brinelix_HAL.Base;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// Interface to call functions of connection layer from device layer.
    /// </summary>
    public interface IConnect

    {
        /// <summary>
        /// Connects this instance.
        /// </summary>
        /// <returns></returns>
        Boolean Connect(IConnection connection);

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        void Disconnect();
    }
}
