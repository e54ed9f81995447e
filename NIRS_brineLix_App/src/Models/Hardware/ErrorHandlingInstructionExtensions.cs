/*
 * Answers two questions about an error-handling instruction. RetryAutomatically counts for both,
 * while RetryManually and WaitForDeviceReady count only for retry-or-wait.
 */
namespace NIRS_brineLix_App.Models.Hardware
{
    public static class ErrorHandlingInstructionExtensions
    {
        public static bool ShouldRetryAutomatically(this ErrorHandlingInstruction @this)
        {
            return @this == ErrorHandlingInstruction.RetryAutomatically;
        }

        public static bool ShouldRetryOrWait(this ErrorHandlingInstruction @this)
        {
            return @this == ErrorHandlingInstruction.RetryAutomatically || @this == ErrorHandlingInstruction.RetryManually || @this == ErrorHandlingInstruction.WaitForDeviceReady;
        }
    }
}
