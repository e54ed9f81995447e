/*
 * Result of a calibration check: Ok plus a Reason, built through the two factory methods.
 */
namespace NIRS_brineLix_Framework.Models.Calibration
{
    public class CalibrationValidity
    {
        public bool Ok { get; set; }
        public string Reason { get; set; }

        public static CalibrationValidity Invalid(string message)
        {
            return new CalibrationValidity
            {
                Ok = false,
                Reason = message
            };
        }

        /// <summary>
        /// Leaves Reason null, since only a failed check explains itself.
        /// </summary>
        public static CalibrationValidity Valid()
        {
            return new CalibrationValidity {Ok = true};
        }
    }
}
