using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Api
{
    /// <summary>
    /// Exception type describing an error where the api circuit is open.
    /// </summary>
    public class ApiCircuitOpenException : ErrorException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiCircuitOpenException"/> class.
        /// </summary>
        public ApiCircuitOpenException()
            : this(ErrorIdentifier.APP3320_Api_CircuitOpen)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiCircuitOpenException"/> class.
        /// </summary>
        /// <param name="errorIdentifier">Identifier for this <see cref="ApiCircuitOpenException"/>.</param>
        protected ApiCircuitOpenException(ErrorIdentifier errorIdentifier)
            : this(errorIdentifier, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiCircuitOpenException"/> class.
        /// </summary>
        /// <param name="errorIdentifier">Identifier for this <see cref="ApiCircuitOpenException"/>.</param>
        /// <param name="innerException">Inner exception.</param>
        protected ApiCircuitOpenException(ErrorIdentifier errorIdentifier, System.Exception innerException)
            : base(errorIdentifier, innerException)
        {
        }
    }
}
