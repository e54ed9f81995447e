/*
 * Builds a new ErrorHandler on each Create call. All of them share the one converter, but each
 * keeps its own remembered error code and instruction queue.
 */
using NIRS_brineLix_App.Adapter.HAL.Conversion;

namespace NIRS_brineLix_App.Adapter.HAL.Error
{
    internal class ErrorHandlerFactory : IErrorHandlerFactory
    {
        private readonly IHalToAppConverter _halToAppConverter;

        public ErrorHandlerFactory(IHalToAppConverter halToAppConverter)
        {
            Preconditions.ThrowIfNull(halToAppConverter, nameof(halToAppConverter));

            _halToAppConverter = halToAppConverter;
        }
      
        public IErrorHandler Create()
        {
            return new ErrorHandler(_halToAppConverter);
        }
    }
}
