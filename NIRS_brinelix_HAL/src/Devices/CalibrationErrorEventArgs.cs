/*
 * Error event arguments that carry, besides the HalError, the calibration instruction running when
 * it occurred; the constructors accept either a ready HalError or a code with handling
 * instructions.
 */
#region Namespaces

using System.Collections.Generic;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Models.Errors;

#endregion

namespace NIRS_brinelix_HAL.Devices
{
    public class CalibrationErrorEventArgs : HalErrorEventArgs
    {
        public CalibrationErrorEventArgs(HalError errorCode, CalibrationStep.CalibrationInstructionIds calibrationStep) : base(errorCode)
        {
            CalibrationInstructionId = calibrationStep;
        }

        /// <summary>
        /// The base class builds the HalError from the code and the instruction list.
        /// </summary>
        public CalibrationErrorEventArgs(HalError.HalErrorCode errorCode, List<ErrorHandlingInstruction> errorHandlingInstructions,
            CalibrationStep.CalibrationInstructionIds calibrationStep) : base(errorCode, errorHandlingInstructions)
        {
            CalibrationInstructionId = calibrationStep;
        }

        public CalibrationStep.CalibrationInstructionIds CalibrationInstructionId { get; }
    }
}
