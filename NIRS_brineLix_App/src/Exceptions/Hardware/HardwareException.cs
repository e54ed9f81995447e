/*
 * Wraps a HardwareError in an exception derived directly from System.Exception. It hands the
 * error's ErrorIdentifier and any inner exception to the base and keeps the whole error in Error.
 */
using System;
using NIRS_brineLix_App.Models.Hardware;

namespace NIRS_brineLix_App.Exceptions.Hardware
{
    public class HardwareException : Exception
    {
        public HardwareException(HardwareError error)
            : this(error, null)
        {
        }

        public HardwareException(HardwareError error, Exception innerException)
            : base(error.ErrorIdentifier, innerException)
        {
            Preconditions.ThrowIfNull(error, nameof(error));

            this.Error = error;
        }

        public HardwareError Error { get; }
    }
}
