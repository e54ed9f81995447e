/*
 * Wraps an error identifier and optional format arguments and turns them into localized text
 * through one shared ErrorMessageCreator built over the app's resource manager. The identifier
 * supplies the error code and the resource names for subject and body, and the arguments fill the
 * body. GetErrorMessage pairs the subject with the body that carries the code, and ToString joins
 * that pair into one line. Equality looks at the identifier alone.
 */
using System;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Message;

namespace NIRS_brineLix_App.Models.Error
{
    public class Error : IEquatable<Error>
    {
        /// <summary>
        /// Static, so every instance shares this one creator for all subject and body lookups.
        /// </summary>
        private static readonly ErrorMessageCreator s_errorMessageCreator = new(AppResources.ResourceManager);

        private readonly object[] _args;


        /// <summary>
        /// A new instance is built on each read, which is harmless because equality compares
        /// identifiers, not references.
        /// </summary>
        public static Error Unknown => new(ErrorIdentifier.APP0000_General_Unknown);


        public Error(ErrorIdentifier identifier)
            : this(identifier, default)
        {
            ErrorIdentifier = identifier;
        }

        public Error(ErrorIdentifier identifier, params object[] args)
        {
            ErrorIdentifier = identifier;
            // A null array, as the single-argument constructor passes through default, becomes
            // empty, so the creator is always handed an array.
            _args = args ?? (new object[] { });
        }



        public ErrorIdentifier ErrorIdentifier { get; }


        public string ErrorCode => ErrorIdentifier.GetCode();

        public string GetErrorSubject()
        {
            return s_errorMessageCreator.CreateSubject(ErrorIdentifier.GetSubjectResourceName());
        }

        public string GetErrorBodyWithIdentifier()
        {
            return s_errorMessageCreator.CreateBody(ErrorCode, ErrorIdentifier.GetBodyResourceNames(), _args);
        }

        public string GetErrorBodyWithoutIdentifier()
        {
            return s_errorMessageCreator.CreateBody(ErrorIdentifier.GetBodyResourceNames(), _args);
        }

        public Message.Message GetErrorMessage()
        {
            var errorSubject = GetErrorSubject();
            var errorBody = GetErrorBodyWithIdentifier();

            return new Message.Message(errorSubject, errorBody);
        }

        #region Equality members

        /// <summary>
        /// Arguments are not compared, so two errors with one identifier but different argument
        /// values are equal and share a hash code.
        /// </summary>
        public bool Equals(Error? other)
        {
            if (other is null)
                return false;

            return
                ErrorIdentifier == other.ErrorIdentifier;
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as Error);
        }

        public override int GetHashCode()
        {
            return ErrorIdentifier.GetHashCode();
        }

        public override string ToString()
        {
            var errorMessage = GetErrorMessage();

            return errorMessage.Subject + ": " + errorMessage.Body;
        }

        public static bool operator ==(Error? left, Error? right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Error? left, Error? right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
