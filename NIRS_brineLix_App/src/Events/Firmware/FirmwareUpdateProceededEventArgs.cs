/*
 * Event data carrying one FirmwareUpdateProgress, which the constructor passes to
 * Preconditions.ThrowIfNull before storing it in the read-only Progress property.
 */
using System;
using NIRS_brineLix_App.Models.Firmware;

namespace NIRS_brineLix_App.Events.Firmware
{
    public class FirmwareUpdateProceededEventArgs : EventArgs
    {
        public FirmwareUpdateProceededEventArgs(FirmwareUpdateProgress progress)
        {
            Preconditions.ThrowIfNull(progress, nameof(progress));

            Progress = progress;
        }

        public FirmwareUpdateProgress Progress { get; }
    }
}
