/*
 * Signals inconsistent measurement timestamps in offline data, fixed to APP9901 with no arguments
 * or inner exception.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Offline
{
    public class MeasurementTimestampInconsistentException : ErrorException
    {
        public MeasurementTimestampInconsistentException()
            : base(ErrorIdentifier.APP9901_Offline_MeasurementTimestampInconsistent)
        {
        }
    }
}
