/*
 * Raises calibration failures as HalExceptions that also record which calibration instruction was
 * active. The plain constructor reports a wrong-step error; the wrapping one reports a generic
 * calibration error around an inner exception.
 */
using System;
using NIRS_brinelix_HAL.Base.Models.Errors;

namespace NIRS_brinelix_HAL.Base
{
    public class CalibrationException : HalException
    {
        public CalibrationStep.CalibrationInstructionIds CalibrationInstructionId { get; }

        /// <summary>
        /// Uses HAL2091_CalibrationStepWrong and keeps the base default instruction of cancelling
        /// the action and showing a message.
        /// </summary>
        public CalibrationException(CalibrationStep.CalibrationInstructionIds calibrationInstructionId,
            string message = "CalibrationError") : base(message,
            Models.Errors.HalError.HalErrorCode.HAL2091_CalibrationStepWrong)
        {
            CalibrationInstructionId = calibrationInstructionId;
        }

        /// <summary>
        /// Uses HAL2000_GenericCalibrationError instead, and lets the caller choose the handling
        /// instruction.
        /// </summary>
        public CalibrationException(Exception innerException, CalibrationStep.CalibrationInstructionIds calibrationInstructionId,
            string message = "CalibrationError", ErrorHandlingInstructions instruction = ErrorHandlingInstructions.CancelActionAndShowMessage) : base(message,
            Models.Errors.HalError.HalErrorCode.HAL2000_GenericCalibrationError,instruction, innerException)
        {
            CalibrationInstructionId = calibrationInstructionId;
        }
    }
}
