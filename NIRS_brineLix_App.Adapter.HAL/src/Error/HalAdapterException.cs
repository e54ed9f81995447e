/*
 * Exception type for adapter failures that are not HAL exceptions. It passes an ErrorIdentifier,
 * with or without the inner exception, to ErrorException.
 */
using System;
using NIRS_brineLix_App.Exceptions;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Adapter.HAL.Error
{
    internal class HalAdapterException : ErrorException
    {
        public HalAdapterException(ErrorIdentifier identifier) : base(identifier)
        {
        }

        public HalAdapterException(ErrorIdentifier identifier, Exception inner) : base(identifier, inner)
        {
        }
    }
}
