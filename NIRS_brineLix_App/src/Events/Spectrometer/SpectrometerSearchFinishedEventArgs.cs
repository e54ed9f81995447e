/*
 * Event data for a finished search, holding the spectrometers found. The constructor checks the
 * list with Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues and then stores that same
 * list reference, without copying it.
 */
using System;
using System.Collections.Generic;

namespace NIRS_brineLix_App.Events.Spectrometer
{
    public class SpectrometerSearchFinishedEventArgs : EventArgs
    {
        public SpectrometerSearchFinishedEventArgs(List<Models.Spectrometer.Spectrometer> spectrometers)
        {
            Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(spectrometers, nameof(spectrometers));

            Spectrometers = spectrometers;
        }

        public List<Models.Spectrometer.Spectrometer> Spectrometers { get; }
    }
}
