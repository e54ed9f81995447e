/*
 * Signals a disconnected spectrometer under APP2001_Spektrometer_SpectrometerDisconnected; use the
 * one-argument constructor to keep the error that revealed the disconnect.
 */
using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Spectrometer
{
    public class SpectrometerDisconnectedException : ErrorException
    {
        public SpectrometerDisconnectedException() : this(null)
        {
        }

        public SpectrometerDisconnectedException(Exception innerException)
            : base(ErrorIdentifier.APP2001_Spektrometer_SpectrometerDisconnected, innerException)
        {
        }
    }
}
