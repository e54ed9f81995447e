/*
 * Circuit-open exception variant tagged APP3321_Api_CircuitOpened that keeps the given exception
 * as its inner exception.
 */
using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Api
{
    public class ApiCircuitOpenedException : ApiCircuitOpenException
    {
        public ApiCircuitOpenedException(Exception innerException)
            : base(ErrorIdentifier.APP3321_Api_CircuitOpened, innerException)
        {

        }
    }
}
