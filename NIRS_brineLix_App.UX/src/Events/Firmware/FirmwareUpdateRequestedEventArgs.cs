/*
 * Carries a firmware update request to handlers; a null request is refused at construction through
 * Preconditions, so handlers can read FirmwareUpdateRequest without checking it.
 */
using System;
using NIRS_brineLix_App.UX.Models.Firmware;

namespace NIRS_brineLix_App.UX.Events.Firmware
{
    public class FirmwareUpdateRequestedEventArgs : EventArgs
    {
        public FirmwareUpdateRequestedEventArgs(FirmwareUpdateRequest firmwareUpdateRequest)
        {
            Preconditions.ThrowIfNull(firmwareUpdateRequest, nameof(firmwareUpdateRequest));
            
            FirmwareUpdateRequest = firmwareUpdateRequest;
        }

        public FirmwareUpdateRequest FirmwareUpdateRequest { get; }
    }
}
