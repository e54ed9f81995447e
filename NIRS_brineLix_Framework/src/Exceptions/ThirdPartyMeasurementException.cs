using System;
using System.Net;
using NIRS_brineLix_Framework.Localization;

namespace NIRS_brineLix_Framework.Exceptions
{
    /// <summary>
    /// Exception thrown when an error occurs in connection to a third party measurement. 
    /// </summary>
    [Serializable]
    public class ThirdPartyMeasurementException : CustomBaseException
    {
        /// <summary>
        /// Reports HTTP 500 with texts from FrameworkResources.
        /// </summary>
        public ThirdPartyMeasurementException(string errorIdentifier, params object[] parameters)
            : base(typeof(FrameworkResources), statusCode: HttpStatusCode.InternalServerError, errorIdentifier: errorIdentifier, parameters: parameters)
        {
        }
    }
}
