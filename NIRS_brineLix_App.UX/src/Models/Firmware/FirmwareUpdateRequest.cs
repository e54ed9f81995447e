/*
 * Builds a firmware update request for a connected spectrometer, and throws during construction
 * unless an update is both available and possible. Availability is checked first, so info that
 * fails both checks reports the no-update-available error. IsMandatoryOrRequired is set once, from
 * the update classification or from the device status read at construction.
 */
using NIRS_brineLix_App.Exceptions.Firmware;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer.Status;

namespace NIRS_brineLix_App.UX.Models.Firmware
{
    public class FirmwareUpdateRequest
    {
        public ConnectedSpectrometer ConnectedSpectrometer { get; }
        public FirmwareUpdateInfo FirmwareUpdateInfo { get; }

        public bool IsMandatoryOrRequired { get; }

        public FirmwareUpdateRequest(ConnectedSpectrometer connectedSpectrometer, FirmwareUpdateInfo firmwareUpdateInfo)
        {
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));
            Preconditions.ThrowIfNull(firmwareUpdateInfo, nameof(firmwareUpdateInfo));

            if (!firmwareUpdateInfo.IsUpdateAvailable)
            {
                throw new FirmwareUpdateException(ErrorIdentifier.ExceptionFirmwareUpdateNoUpdateAvailable);
            }

            if (!firmwareUpdateInfo.IsUpdatePossible)
            {
                throw new FirmwareUpdateException(ErrorIdentifier.ExceptionFirmwareUpdateNoUpdatePossible);
            }

            ConnectedSpectrometer = connectedSpectrometer;
            FirmwareUpdateInfo = firmwareUpdateInfo;
            // The status is read only here, so a later change in spectrometer status does not
            // change this flag.
            IsMandatoryOrRequired = firmwareUpdateInfo.Classification == FirmwareUpdateClassification.Mandatory ||
                                    connectedSpectrometer.Status.Value == SpectrometerStatus.FirmwareUpdateRequired;
        }
    }
}
