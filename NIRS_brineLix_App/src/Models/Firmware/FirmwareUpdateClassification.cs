/*
 * Seven firmware update categories, numbered implicitly from zero in declared order.
 */
namespace NIRS_brineLix_App.Models.Firmware
{
    public enum FirmwareUpdateClassification
    {
        NoUpdate, Optional, Mandatory, UnavailableOptional, UnavailableMandatory, HardwareRequired, HardwareMissing
    }
}
