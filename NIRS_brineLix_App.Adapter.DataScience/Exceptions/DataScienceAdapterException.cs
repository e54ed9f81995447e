using System;
using NIRS_brineLix_App.Exceptions;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Adapter.DataScience.Exceptions
{
    /// <summary>
    /// App error raised by this adapter, identified by an ErrorIdentifier.
    /// </summary>
    public class DataScienceAdapterException : ErrorException
    {
        public DataScienceAdapterException(ErrorIdentifier identifier, Exception innerException)
            : base(identifier, innerException)
        {
        }
    }
}
