/*
 * Reports a failed firmware update with the caller's message and a fixed key string that is the
 * same for every instance.
 */
using System;

namespace NIRS_brineLix_App.UX.Events.Firmware
{
    public class FirmwareUpdateFailedEventArgs : EventArgs
    {
        public FirmwareUpdateFailedEventArgs(string message)
        {
            Key = "Firmware update failure";
            Message = message;
        }
        
        public string Key { get; }
        public string Message { get; }
    }
}
