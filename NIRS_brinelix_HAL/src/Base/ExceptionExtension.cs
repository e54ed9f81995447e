/*
 * Maps any TimeoutException to the same HAL0010_Timeout error with a cancel-and-show-message
 * instruction, ignoring the exception's details.
 */
using NIRS_brinelix_HAL.Base.Models.Errors;

namespace NIRS_brinelix_HAL.Base
{
    public static class ExceptionExtension
    {
        public static HalError HalError(this System.TimeoutException val)
        {
            return new HalError(Models.Errors.HalError.HalErrorCode.HAL0010_Timeout,
                new ErrorHandlingInstruction(ErrorHandlingInstructions.CancelActionAndShowMessage));
        }
    }
}
