/*
 * Describes a failed firmware download with the caller's message, a fixed key text shared by every
 * instance, and whether contacting support is recommended, stored as IsSupportCase.
 */
using System;

namespace NIRS_brineLix_App.UX.Events.Firmware
{
    public class FirmwareDownloadFailedEventArgs : EventArgs
    {
        public FirmwareDownloadFailedEventArgs(bool contactRecommended, string message)
        {
            IsSupportCase = contactRecommended;
            Key = "Firmware download failure";
            Message = message;
        }

        public bool IsSupportCase { get; }
        
        public string Key { get; }
        public string Message { get; }
    }
}
