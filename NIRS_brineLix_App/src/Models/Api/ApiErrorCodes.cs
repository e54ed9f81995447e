/*
 * API error code strings kept as constants, which are inlined at each use site.
 */
namespace NIRS_brineLix_App.Models.Api
{
    public static class ApiErrorCodes
    {
        public const string InvalidAppIdentity = "API0097";
    }
}
