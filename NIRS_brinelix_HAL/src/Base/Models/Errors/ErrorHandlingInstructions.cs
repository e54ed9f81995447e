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

        /// <summary>
        /// show the message, close the connection, then reconnect or restart the device
        /// </summary>
        ShowErrorCloseConnectionReconnectRestart = 5,

        /// <summary>
        /// close the connection to the device
        /// </summary>
        CloseConnection = 6,

        /// <summary>
        /// information only, no message is shown
        /// </summary>
        NoErrorMessage = 7,

        /// <summary>
        /// the device has to be shut down
        /// </summary>
        ForceShutdown = 8,

        /// <summary>
        /// the device has to be calibrated again
        /// </summary>
        Recalibrate = 9,

        /// <summary>
        /// the connection has to be established again
        /// </summary>
        Reconnect = 10,
    }
}
