using System.Collections.Generic;

namespace NIRS_brineLix_App.Models.Calibration
{
    /// <summary>
    /// The steps a device needs for one calibration, in order.
    /// </summary>
    public class CalibrationProcess
    {
        public CalibrationProcess(string identifier, Queue<CalibrationStep> calibrationSteps)
        {
            Identifier = identifier;
            CalibrationSteps = Preconditions.ThrowIfNull(calibrationSteps, nameof(calibrationSteps));
            TotalSteps = calibrationSteps.Count;
        }

        public string Identifier { get; }

        public Queue<CalibrationStep> CalibrationSteps { get; }

        public int TotalSteps { get; }
    }
}
