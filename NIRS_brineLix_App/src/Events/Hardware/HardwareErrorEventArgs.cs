/*
 * Event data wrapping one HardwareError, null-checked through Preconditions and then exposed
 * read-only; spectrometer search failures derive from it.
 */
using System;
using NIRS_brineLix_App.Models.Hardware;

namespace NIRS_brineLix_App.Events.Hardware
{
    public class HardwareErrorEventArgs : EventArgs
    {
        public HardwareErrorEventArgs(HardwareError error)
        {
            Preconditions.ThrowIfNull(error, nameof(error));

            Error = error;
        }

        public HardwareError Error { get; }
    }
}
