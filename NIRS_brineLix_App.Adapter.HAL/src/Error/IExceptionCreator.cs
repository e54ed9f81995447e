using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Adapter.HAL.Error
{
    /// <summary>
    /// Wraps an exception from the HAL layer into an exception for the app, using the given handler
    /// to extract the error details.
    /// </summary>
    interface IExceptionCreator
    {
        /// <summary>
        /// Creates a new <see cref="HalAdapterException"/> by extracting errors from the
        /// HAL and wrapping them.
        /// </summary>
        /// <param name="ex">Exception which was thrown in the HAL layer.</param>
        /// <param name="errorHandler">Error handler to use for error extraction.</param>
        /// <param name="errorIdentifier">Error identifier which error happended.</param>
        Exception Create(Exception ex, IErrorHandler errorHandler, ErrorIdentifier errorIdentifier);
    }
}
