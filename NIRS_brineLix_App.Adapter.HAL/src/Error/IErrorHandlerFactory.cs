namespace NIRS_brineLix_App.Adapter.HAL.Error
{
    /// <summary>
    /// Gives each caller its own error handler instance, so a reset on one handler leaves the
    /// others untouched.
    /// </summary>
    interface IErrorHandlerFactory
    {
        /// <summary>
        /// Creates a new instance of <see cref="IErrorHandler"/>.
        /// </summary>
        IErrorHandler Create();
    }
}
