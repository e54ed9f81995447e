/*
 * Turns a framework CalibrationValidity into a ReasonedValidity. Ok gives Valid; otherwise the
 * result is Invalid and carries the framework's Reason, so the caller learns the cause of the
 * failed check.
 */
using NIRS_brineLix_App.Models.Validation;
using NIRS_brineLix_Framework.Models.Calibration;

namespace NIRS_brineLix_App.Adapter.Framework.Extensions
{
    public static class CalibrationValidityExtensions
    {
        public static ReasonedValidity ConvertToReasonedValidity(this CalibrationValidity @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            if (!@this.Ok)
            {
                return ReasonedValidity.Invalid(@this.Reason);
            }

            return ReasonedValidity.Valid();
        }
    }
}
