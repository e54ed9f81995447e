/*
 * Pairs firmware metadata with its binary image. Construction fails on null info or a null or
 * empty binary, so every instance carries at least one byte.
 */
namespace NIRS_brineLix_App.Models.Firmware
{
    public class Firmware
    {
        public Firmware(FirmwareInfo firmwareInfo, byte[] binary)
        {
            Preconditions.ThrowIfNull(firmwareInfo, nameof(firmwareInfo));
            Preconditions.ThrowIfArrayIsNullOrEmpty(binary, nameof(binary));

            FirmwareInfo = firmwareInfo;
            Binary = binary;
        }

        public FirmwareInfo FirmwareInfo { get; }

        public byte[] Binary { get; }
    }
}
