using System.Threading.Tasks;

namespace NIRS_brinelix_HAL.Base

{
    /// <summary>
    /// Interface defining asynchronous communication calls for connections
    /// </summary>
    public interface IAsyncConnection
    {
        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        /// <value>
        /// The descriptor.
        /// </value>
        Descriptor Descriptor { get; }

        /// <summary>
        /// Reads the asynchronous.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        Task<byte[]> ReadAsync(uint count = 0);

        /// <summary>
        /// Writes the asynchronous.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <returns></returns>
        Task WriteAsync(byte[] msg);
    }
}
