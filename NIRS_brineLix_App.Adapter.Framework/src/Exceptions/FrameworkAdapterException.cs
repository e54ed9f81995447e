/*
 * An ErrorException keyed by an ErrorIdentifier; DeviceInfoService throws it when a hardware
 * repository read yields null.
 */
using NIRS_brineLix_App.Exceptions;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Adapter.Framework.Exceptions
{
    public class FrameworkAdapterException : ErrorException
    {
        public FrameworkAdapterException(ErrorIdentifier identifier) : base(identifier)
        {
        }
    }
}
