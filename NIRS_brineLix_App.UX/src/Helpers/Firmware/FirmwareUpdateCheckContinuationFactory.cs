/*
 * Picks the follow-up step of a firmware update check and returns it as an
 * IFirmwareUpdateCheckContinuation, based on the classification that the update info gives for the
 * connected spectrometer.
 */
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Models.Spectrometer;

namespace NIRS_brineLix_App.UX.Helpers.Firmware
{
    public class FirmwareUpdateCheckContinuationFactory : IFirmwareUpdateCheckContinuationFactory
    {
        public IFirmwareUpdateCheckContinuation GetContinuationFor(
            ConnectedSpectrometer connectedSpectrometer,
            FirmwareUpdateInfo firmwareUpdateInfo)
        {
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));
            Preconditions.ThrowIfNull(firmwareUpdateInfo, nameof(firmwareUpdateInfo));

            // The update info and the spectrometer's status together decide the case. Only the
            // Optional, Mandatory and HardwareRequired continuations also receive the update info;
            // the others get just the spectrometer.
            switch (firmwareUpdateInfo.ConsiderSpectrometerStatus(connectedSpectrometer))
            {
                case FirmwareUpdateClassification.Optional:
                    return new OptionalUpdateContinuation(connectedSpectrometer, firmwareUpdateInfo);
                case FirmwareUpdateClassification.Mandatory:
                    return new MandatoryUpdateContinuation(connectedSpectrometer, firmwareUpdateInfo);
                case FirmwareUpdateClassification.UnavailableMandatory:
                    return new UnavailableMandatoryUpdateContinuation(connectedSpectrometer);
                case FirmwareUpdateClassification.HardwareRequired:
                    return new HardwareRequiredUpdateContinuation(connectedSpectrometer, firmwareUpdateInfo);
                case FirmwareUpdateClassification.HardwareMissing:
                    return new HardwareMissingUpdateContinuation(connectedSpectrometer);
                // NoUpdate and any classification value not listed above both end in a
                // NoUpdateContinuation.
                case FirmwareUpdateClassification.NoUpdate:
                default:
                    return new NoUpdateContinuation(connectedSpectrometer);
            }
        }
    }
}
