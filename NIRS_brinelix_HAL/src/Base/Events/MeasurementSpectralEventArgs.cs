using System;
using NIRS_brinelix_HAL.Base.Models;

namespace NIRS_brinelix_HAL.Base.Events
{
    /// <summary>
    /// Measurement response
    /// </summary>
    public class MeasurementSpectralEventArgs : EventArgs
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="spectral"></param>
        public MeasurementSpectralEventArgs(Measurement spectral)
        {
            // Result is set only here, and a null measurement is stored with no check.
            Result = spectral;
        }

        /// <summary>
        /// Measurement result.
        /// </summary>
        public Measurement Result { get; }

    }
}
