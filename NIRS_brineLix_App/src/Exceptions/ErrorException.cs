using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions
{
    // ErrorException extends System.Exception. As such, its message is taken from the associated Error, i.e.
    // the ErrorIdentifier (without custom args, because they require localization).
    // The full error containing localized title and description, incl. optional args, is provided through Error.
    public abstract class ErrorException : Exception
    {
        /// <summary>
        /// The message is the identifier text alone, with no arguments, because those need
        /// localizing.
        /// </summary>
        protected ErrorException(ErrorIdentifier identifier) : this(identifier, null, null)
        {
        }

        protected ErrorException(ErrorIdentifier identifier, params object[] args) : this(identifier, null, args)
        {
        }

        protected ErrorException(ErrorIdentifier identifier, Exception innerException)
            : this(identifier, innerException, null)
        {
        }

        protected ErrorException(ErrorIdentifier identifier, Exception innerException, params object[] args)
            : base(identifier.ToString(), innerException)
        {
            Error = new Error(identifier, args);
        }

        public Error Error { get; }

        /// <summary>
        /// Settable, unlike Error, so a handler can swap in what the user sees while keeping the
        /// original error.
        /// </summary>
        public Error DisplayError { get; set; }
    }
}
