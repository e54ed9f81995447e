using System;
using System.Net;
using NIRS_brineLix_Framework.Localization;

namespace NIRS_brineLix_Framework.Exceptions
{
    /// <summary>
    /// Exception thrown if the Calibration- MultiMeasurement- or RawMeasurement-Data are inconsistent in any kind. This exception will result in HTTP status 500.
    /// </summary>
    [Serializable]
    public class MeasurementDataInconsistentException : CustomBaseException
    {
        /// <summary>
        /// The errorIdentifier is expected to be a FrameworkResources key such as FRA9010.
        /// </summary>
        public MeasurementDataInconsistentException(string errorIdentifier, params object[] parameters)
            : base(typeof(FrameworkResources), statusCode: HttpStatusCode.InternalServerError, errorIdentifier: errorIdentifier, parameters: parameters)
        {
        }
    }
}
