using System;

namespace NIRS_brineLix_App.Services.LiteDb
{
    /// <summary>
    /// A LiteDB read failed (e.g. a file that cannot be opened or a document that cannot be mapped).
    /// </summary>
    public class LiteDbServiceException : Exception
    {
        public LiteDbServiceException(Exception innerException)
            : base(innerException?.Message, innerException)
        {
        }
    }
}
