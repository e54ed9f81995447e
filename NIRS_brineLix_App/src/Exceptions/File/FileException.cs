/*
 * General file-system failure mapped to APP0600_FileSystem; the parameterless form has no inner
 * exception, and the other form wraps the cause.
 */
using System;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.File
{
    public class FileException : ErrorException
    {
        public FileException() : this(null)
        {
        }

        public FileException(Exception innerException)
            : base(ErrorIdentifier.APP0600_FileSystem, innerException)
        {
        }
    }
}
