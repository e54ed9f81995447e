namespace NIRS_brinelix_HAL.Base.Models.Errors
{
    /// <summary>
    /// Specififes the Error Handling Instructions retured by the HalEvents
    /// </summary>
    public enum ErrorHandlingInstructions
    {
        /// <summary>
        /// no action
        /// </summary>
        None = 0,

        /// <summary>
        /// action can be retried by the user
        /// </summary>
        RetryUser = 1,

        /// <summary>
        /// action can be directly retried
        /// </summary>
        Retry = 2,

        /// <summary>
        /// the device is not ready and needs to be ready before any action can be proceeded
        /// </summary>
        WaitForDeviceReady = 3,

        /// <summary>
        /// the HAL shuts down the pipeline of actions and shows the message to the end-user.
        /// </summary>
        CancelActionAndShowMessage = 4,
    }
}
