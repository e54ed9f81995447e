/*
 * Identifies a piece of hardware by a required identifier and an optional serial, read from and
 * written to JSON under the names DeviceId and Serial.
 */
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Hardware
{
    public class CtsHardwareToken
    {
        [JsonConstructor]
        public CtsHardwareToken(string hardwareIdentifier,
                                string? serial)
        {
            // This check also runs during deserialization, so JSON with a blank DeviceId throws.
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(hardwareIdentifier, nameof(hardwareIdentifier));

            HardwareIdentifier = hardwareIdentifier;
            Serial = serial;
        }

        [JsonProperty("DeviceId")]
        public string HardwareIdentifier { get; }

        [Attributes.Encrypted, JsonProperty("Serial")]
        public string? Serial { get; }
    }
}
