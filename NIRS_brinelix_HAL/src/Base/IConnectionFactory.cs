using System.Collections;

namespace NIRS_brinelix_HAL.Base
{
    /// <summary>
    /// Interface to be implemented by the communication layer to automatically choose implementation of IConnection.
    /// </summary>
    public interface IConnectionFactory
    {
        /// <summary>
        /// Get the inherited connection type
        /// </summary>
        /// <returns></returns>
        ConnectionType GetConnectionType();

        /// <summary>
        /// Returns an SDIConnection instance of the defined type
        /// </summary>
        /// <param name="deviceAddress">device address</param>
        /// <returns></returns>
        IConnection GetSDConnection(string deviceAddress);

        /// <summary>
        /// Returns an SDIEnumerator instance of the defined type
        /// </summary>
        /// <returns></returns>
        IEnumerator GetSDEnumerator();

        /// <summary>
        /// returns comInfo of requested device
        /// </summary>
        /// <param name="deviceAddress"></param>
        /// <returns></returns>
        ComInfo GetComInfo(string deviceAddress);
    }
}
