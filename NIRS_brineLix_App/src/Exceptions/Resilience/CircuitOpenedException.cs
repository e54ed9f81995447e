/*
 * Circuit-open variant fixed to APP0011_General_CircuitOpened; it requires the triggering
 * exception as its inner cause.
 */
using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Resilience
{
    public class CircuitOpenedException : CircuitOpenException
    {
        public CircuitOpenedException(Exception innerException)
            : base(ErrorIdentifier.APP0011_General_CircuitOpened, innerException)
        {
        }
    }
}
