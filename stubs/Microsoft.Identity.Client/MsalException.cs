// Stand-in for MSAL's exception types (Microsoft.Identity.Client).
using System;
using Newtonsoft.Json;

namespace Microsoft.Identity.Client
{
    public class MsalException : Exception
    {
        public MsalException(string errorCode, string errorMessage) : base(errorMessage)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; }

        public string ToJsonString() =>
            JsonConvert.SerializeObject(new { type = GetType().Name, error_code = ErrorCode, error_description = Message });
    }

    public class MsalClientException : MsalException
    {
        public MsalClientException(string errorCode, string errorMessage) : base(errorCode, errorMessage)
        {
        }
    }

    public class MsalServiceException : MsalException
    {
        public MsalServiceException(string errorCode, string errorMessage, int statusCode) : base(errorCode, errorMessage)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }

    public class MsalUiRequiredException : MsalServiceException
    {
        public MsalUiRequiredException(string errorCode, string errorMessage) : base(errorCode, errorMessage, 0)
        {
        }
    }
}
