/*
 * Signals that a circuit is open. The public constructor always uses APP0010, and the protected
 * pair lets subclasses supply another identifier and an inner exception.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Resilience
{
    public class CircuitOpenException : ErrorException
    {
        public CircuitOpenException()
            : this(ErrorIdentifier.APP0010_General_CircuitOpen)
        {
        }

        protected CircuitOpenException(ErrorIdentifier errorIdentifier)
            : this(errorIdentifier, null)
        {
        }

        protected CircuitOpenException(ErrorIdentifier errorIdentifier, System.Exception innerException)
            : base(errorIdentifier, innerException)
        {
        }
    }
}
