/*
 * Five instructions for handling a hardware error; None is the zero default.
 */
namespace NIRS_brineLix_App.Models.Hardware
{
    public enum ErrorHandlingInstruction
    {
        None,
        RetryManually,
        RetryAutomatically,
        CancelAndShowMessage,
        WaitForDeviceReady,
    }

}
