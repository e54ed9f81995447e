/*
 * Circuit-open variant for an isolated circuit, fixed to APP0012_General_CircuitIsolated with no
 * inner exception.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Resilience
{
    public class CircuitIsolatedException : CircuitOpenException
    {
        public CircuitIsolatedException() : base(ErrorIdentifier.APP0012_General_CircuitIsolated)
        {
        }
    }
}
