using NIRS_brinelix_HAL.Base.Models.Errors;
using System;
using System.Collections.Generic;

namespace NIRS_brinelix_HAL.Base
{
    /// <summary>
    /// Interface which defines the functions which are used by the connection layer.
    /// </summary>
    public interface IConnection : IDisposable
    {
        #region Events        

        /// <summary>
        /// Occurs when [communication error].
        /// </summary>
        event EventHandler CommunicationError;

        /// <summary>
        /// Occurs when [data received].
        /// </summary>
        event EventHandler DataReceived;

        /// <summary>
        /// Occurs when [port disconnected].
        /// </summary>
        event EventHandler PortDisconnected;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the type of the com.
        /// </summary>
        /// <value>
        /// The type of the com.
        /// </value>
        ComInfo ComInfo { get; }

        /// <summary>
        /// Gets or sets the device address(can be a COM port or MAC adress).
        /// </summary>
        /// <value>
        /// The device address.
        /// </value>
        String DeviceAddress { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        Boolean IsConnected { get; }

        /// <summary>
        /// Gets or sets the read timeout in ms.
        /// </summary>
        /// <value>
        /// The read timeout.
        /// </value>
        Int32 ReadTimeout { get; set; }

        /// <summary>
        /// Gets or sets the write timeout in ms.
        /// </summary>
        /// <value>
        /// The write timeout.
        /// </value>
        Int32 WriteTimeout { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Connects this instance.
        /// </summary>
        /// <returns></returns>
        Boolean Connect();

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// returns the type of the connection.
        /// </summary>
        /// <returns></returns>
        ConnectionType GetConnectionType();

        /// <summary>
        /// Reads the buffer.
        /// </summary>
        /// <returns>returns an array of byte arrays being the messages</returns>
        byte[][] ReadBuffer();

        /// <summary>
        /// Writes the specified MSG.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <exception cref="ConnectionException">IConnection: nothing to write. msg empty!</exception>
        /// <exception cref="ConnectionException"></exception>
        /// <exception cref="ConnectionException"></exception>
        void Write(Byte[] msg);

        #endregion

        #region Properties Industrial

        /// <summary>
        /// Gets the number of entries in the buffer.
        /// </summary>
        /// <value>
        /// The number of entries in the buffer.
        /// </value>
        Int32 BufferEntryCount { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        DeviceType DeviceType { get; }

        /// <summary>
        /// Gets or sets the filter event list containing the filter event types to be filtered.
        /// </summary>
        /// <value>
        /// The filter event list.
        /// </value>
        List<Byte[]> FilterEventList { get; set; }

        /// <summary>
        /// max write size in bytes
        /// </summary>
        Int32 MaximumWriteSize { get; }

        /// <summary>
        /// communication history
        /// </summary>
        String CommunicationHistory { get; }
        #endregion
    }
}
