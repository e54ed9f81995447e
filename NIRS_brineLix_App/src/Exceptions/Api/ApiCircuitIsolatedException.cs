/*
 * Circuit-open exception variant with the fixed identifier APP3320_Api_CircuitOpen; it takes no
 * inner exception.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Api
{
    public class ApiCircuitIsolatedException : ApiCircuitOpenException
    {
        public ApiCircuitIsolatedException() 
            : base(ErrorIdentifier.APP3320_Api_CircuitOpen)
        {
            
        }
    }
}
