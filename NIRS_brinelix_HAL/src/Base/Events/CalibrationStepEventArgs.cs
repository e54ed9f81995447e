using System;

namespace NIRS_brinelix_HAL.Base.Events
{
    /// <summary>
    /// Event Arguments for Step Request
    /// </summary>
    public class CalibrationStepEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the actual step.
        /// </summary>
        /// <value>
        /// The actual step.
        /// </value>
        public CalibrationStep.CalibrationInstructionIds ActualStep { get; }

        /// <summary>
        /// ctor
        /// </summary>
        public CalibrationStepEventArgs(CalibrationStep.CalibrationInstructionIds actualStep)
        {
            // ActualStep has no setter, so each requested step needs its own instance.
            ActualStep = actualStep;
        }
    }
}
