/*
 * Event data carrying one spectrometer, null-checked through Preconditions before being stored.
 * The type is fully qualified because, inside this namespace, the bare name Spectrometer resolves
 * to the Events.Spectrometer namespace.
 */
using System;
using NIRS_brineLix_App.Models.Spectrometer;

namespace NIRS_brineLix_App.Events.Spectrometer
{
    public class SpectrometerFoundEventArgs : EventArgs
    {
        public SpectrometerFoundEventArgs(Models.Spectrometer.Spectrometer spectrometer)
        {
            Preconditions.ThrowIfNull(spectrometer, nameof(spectrometer));

            Spectrometer = spectrometer;
        }

        public Models.Spectrometer.Spectrometer Spectrometer { get; }
    }
}
