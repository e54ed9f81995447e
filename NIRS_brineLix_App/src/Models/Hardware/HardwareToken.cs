/*
 * Identifies a hardware unit by an identifier, which must not be null, and a serial, which may be
 * null.
 */
namespace NIRS_brineLix_App.Models.Hardware
{
    public class HardwareToken
    {
        public HardwareToken(string hardwareIdentifier, string serial)
        {
            Preconditions.ThrowIfNull(hardwareIdentifier, nameof(hardwareIdentifier));

            HardwareIdentifier = hardwareIdentifier;
            Serial = serial;
        }

        public string HardwareIdentifier { get; }

        public string Serial { get; }
    }
}
