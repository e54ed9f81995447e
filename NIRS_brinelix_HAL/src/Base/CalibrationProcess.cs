/*
 * Pairs a named calibration run with its steps, queued so they are taken in list order.
 */
using System.Collections.Generic;

namespace NIRS_brinelix_HAL.Base
{
    public class CalibrationProcess
    {
        public string CalibrationIdentifier { get; }
        public int TotalSteps { get; }
        public Queue<CalibrationStep> CalibrationsSteps { get; }

        public CalibrationProcess(string calibrationIdentifier, List<CalibrationStep> calibrationsSteps)
        {
            CalibrationIdentifier = calibrationIdentifier;
            CalibrationsSteps = new Queue<CalibrationStep>(calibrationsSteps);
            // Counted once, so TotalSteps keeps the original number as steps are dequeued, e.g. 3
            // while Count drops to 1.
            TotalSteps = CalibrationsSteps.Count;
        }
    }
}
