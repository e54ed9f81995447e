/*
 * Same shape as the calibrator exception, but for the spectrometer itself. APP2002 is fixed, the
 * SpectrometerStatusMismatch is stored as StatusMismatch, and Populate adds it to the given log
 * properties.
 */
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.Spectrometer.Status;

namespace NIRS_brineLix_App.Exceptions.Spectrometer
{
    public class SpectrometerStatusException : ErrorException, ILogPropertiesPopulator
    {
        public SpectrometerStatusException(SpectrometerStatusMismatch statusMismatch)
            : this (statusMismatch, null)
        {
        }

        public SpectrometerStatusException(SpectrometerStatusMismatch statusMismatch, System.Exception innerException)
            : base(ErrorIdentifier.APP2002_Spektrometer_InvalidSpectrometerState, innerException)
        {
            // Runs after the base constructor, which takes nothing from the mismatch, so this is
            // the first use of the argument.
            Preconditions.ThrowIfNull(statusMismatch, nameof(statusMismatch));

            StatusMismatch = statusMismatch;
        }

        public SpectrometerStatusMismatch StatusMismatch { get; }

        public void Populate(LogProperties logProperties)
        {
            logProperties.AddSpectrometerStatusMismatch(StatusMismatch);
        }
    }
}
