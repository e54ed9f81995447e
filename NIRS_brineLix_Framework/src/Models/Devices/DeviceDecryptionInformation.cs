using MessagePack;

namespace NIRS_brineLix_Framework.Models.Devices
{
    /// <summary>
    /// Infomation necessary to decrypt a measurement
    /// </summary>
    public class DeviceDecryptionInformation
    {
        /// <summary>
        /// The base64 encoded key
        /// </summary>
        public string Key { get; set; }
    }
}
