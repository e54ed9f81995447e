/*
 * Pairs a spectrometer's current status with the statuses that would have been allowed; a null
 * array becomes empty, so readers need no null check.
 */
using System;

namespace NIRS_brineLix_App.Models.Spectrometer.Status
{
    public class SpectrometerStatusMismatch
    {
        public SpectrometerStatusMismatch(SpectrometerStatus current, SpectrometerStatus[] permitted)
        {
            Current = current;
            Permitted = permitted ?? Array.Empty<SpectrometerStatus>();
        }


        public SpectrometerStatus Current { get; }

        public SpectrometerStatus[] Permitted { get; }
    }
}
