/*
 * Base exception that carries a resource type, an HTTP status code, an error identifier and format
 * parameters instead of a message text; because base() gets no message, Message stays the default
 * text of Exception.
 */
using NIRS_brineLix_Framework.Localization;
using System;
using System.Net;

namespace NIRS_brineLix_Framework.Exceptions
{
    public class CustomBaseException : Exception
    {
        public CustomBaseException(Type resourceSource, HttpStatusCode statusCode, string errorIdentifier, params object[] parameters) : base()
        {
            ResourceSource = resourceSource;
            StatusCode = statusCode;
            ErrorIdentifier = errorIdentifier;
            Parameters = parameters;
        }

        public Type ResourceSource { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public string ErrorIdentifier { get; set; }
        public object[] Parameters { get; set; }
    }
}
