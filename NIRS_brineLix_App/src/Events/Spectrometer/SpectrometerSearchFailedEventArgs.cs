/*
 * Hardware error event data for an aborted spectrometer search, which can also turn itself into a
 * message.
 */
using NIRS_brineLix_App.Events.Hardware;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Message;

namespace NIRS_brineLix_App.Events.Spectrometer
{
    public class SpectrometerSearchFailedEventArgs : HardwareErrorEventArgs, IMessageProvider
    {
        public SpectrometerSearchFailedEventArgs(HardwareError error)
            : base(error)
        {
        }

        /// <summary>
        /// Pairs the localized abortion title with the error's ToString text as the body; each call
        /// builds a new Message.
        /// </summary>
        public Message GetMessage()
        {
            return new(AppResources.SpectrometerSearchAbortionTitle, Error.ToString());
        }
    }
}
