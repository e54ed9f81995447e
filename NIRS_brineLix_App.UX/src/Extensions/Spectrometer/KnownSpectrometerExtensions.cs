/*
 * Decides whether a known spectrometer is connected by comparing its hardware identifier with
 * those of the manager's connected spectrometers. A match on the identifier alone is enough, and
 * both arguments must be non-null.
 */
using System.Linq;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;

namespace NIRS_brineLix_App.UX.Extensions.Spectrometer
{
    public static class KnownSpectrometerExtensions
    {
        public static bool IsConnected(this KnownSpectrometer @this,
            IConnectedSpectrometerManager connectedSpectrometerManager)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(connectedSpectrometerManager, nameof(connectedSpectrometerManager));

            return connectedSpectrometerManager.ConnectedSpectrometers.Any(spectrometer =>
                @this.HardwareInfo.HardwareIdentifier == spectrometer.HardwareInfo.HardwareIdentifier);
        }
    }
}
