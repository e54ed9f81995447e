/*
 * An HTTP header name, an authorization scheme and a media type, shared as compile-time constants.
 */
namespace NIRS_brineLix_App.Models.Http
{
    public static class HttpConstants
    {
        public const string Header_Key_Traceparent = "traceparent";
        public const string Authorization_Scheme_Bearer = "Bearer";
        public const string Content_Type_Json = "application/json";
    }
}
