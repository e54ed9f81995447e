// Stands in for the app's backend: the bearer token check, naming the account that the sign-in stand-in's token names.
using System;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace NIRSbrineLix.Backend
{
    public static class Auth
    {
        private const string ClaimsKey = "claims";

        public static JObject Claims(HttpContext context) => (JObject)context.Items[ClaimsKey];

        public static string Account(HttpContext context) => (string)Claims(context)["sub"];

        /// <summary>Every api/ request but general/version and POST enduser/app (sent without a token) needs a valid one.</summary>
        public static async Task Require(HttpContext context, Func<Task> next)
        {
            var path = context.Request.Path;
            var open = !path.StartsWithSegments("/api") || path.Equals("/api/general/version") ||
                (HttpMethods.IsPost(context.Request.Method) && path.Equals("/api/enduser/app"));
            if (!open)
            {
                var claims = Read(context.Request.Headers.Authorization.ToString());
                if (claims == null)
                {
                    await Http.Problem(context, StatusCodes.Status401Unauthorized, "API0401", "A valid access token is required.");
                    return;
                }
                context.Items[ClaimsKey] = claims;
            }
            await next();
        }

        /// <summary>The claims of "Bearer header.payload.signature" when they name an account ("sub") and have not expired ("exp").</summary>
        private static JObject Read(string authorization)
        {
            var parts = authorization.StartsWith("Bearer ") ? authorization.Substring(7).Split('.') : Array.Empty<string>();
            try
            {
                var payload = parts.Length == 3 ? parts[1].Replace('-', '+').Replace('_', '/') : null;
                var claims = payload == null ? null : JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload.PadRight((payload.Length + 3) / 4 * 4, '='))));
                var valid = claims != null && !string.IsNullOrWhiteSpace((string)claims["sub"]) &&
                    (long?)claims["exp"] > DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                return valid ? claims : null;
            }
            catch (Exception e) when (e is FormatException || e is Newtonsoft.Json.JsonException)
            {
                return null;
            }
        }
    }
}
