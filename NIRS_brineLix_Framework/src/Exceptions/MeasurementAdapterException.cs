/*
 * Follows the same pattern as the other framework exceptions: the constructor sets ResourceSource
 * to FrameworkResources and StatusCode to 500, so a caller passes only an error identifier and its
 * format parameters.
 */
using System;
using System.Net;
using NIRS_brineLix_Framework.Localization;

namespace NIRS_brineLix_Framework.Exceptions
{
    /// <summary>
    /// Exception thrown for internal errors in MeasurementAdapter.
    /// </summary>
    [Serializable]
    public class MeasurementAdapterException : CustomBaseException
    {
        public MeasurementAdapterException(string errorIdentifier, params object[] parameters)
            : base(typeof(FrameworkResources), statusCode: HttpStatusCode.InternalServerError, errorIdentifier: errorIdentifier, parameters: parameters)
        {
        }
    }
}
