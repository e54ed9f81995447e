/*
 * Wraps a caught exception in an app-level exception. A HalException becomes a HardwareException
 * holding the error that the given handler extracts. Any other exception is logged and wrapped as
 * a HalAdapterException with the caller's identifier.
 */
using System;
using NIRS_brinelix_HAL.Base;
using NIRS_brineLix_App.Adapter.HAL.Logging;
using NIRS_brineLix_App.Exceptions.Hardware;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Services.Logging;

namespace NIRS_brineLix_App.Adapter.HAL.Error
{
    internal class ExceptionCreator : IExceptionCreator
    {
        private readonly ILoggingService _loggingService;

        public ExceptionCreator(ILoggingService loggingService)
        {
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));

            _loggingService = loggingService;
        }

        public Exception Create(Exception ex, IErrorHandler errorHandler, ErrorIdentifier errorIdentifier)
        {
            if (ex is HalException halEx)
            {
                // This path does not log. Because it goes through the handler, it updates that
                // handler's remembered error code and instruction queue.
                return new HardwareException(errorHandler.ExtractHardwareError(halEx), ex);
            }

            _loggingService.LogError(ex, LogUtils.HardwareAdapterProperties);
            return new HalAdapterException(errorIdentifier, ex);
        }
    }
}
