// Stands in for the app's backend: users keyed by the signed-in account, and the user token encrypted for the app.
using System;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;

namespace NIRSbrineLix.Backend
{
    public static class Users
    {
        public static void Map(WebApplication app)
        {
            var store = (Store)app.Services.GetService(typeof(Store));
            var crypto = (Crypto)app.Services.GetService(typeof(Crypto));
            var tokenLifetime = TimeSpan.FromDays(app.Configuration.GetValue("UserTokenDays", 30.0));

            app.MapGet("/api/enduser/userManagement", (HttpContext context) => Http.Json(User(context, store)));
            app.MapPost("/api/enduser/userSignUp", (HttpContext context) =>
            {
                var claims = Auth.Claims(context);
                var email = (string)claims["emails"]?.First ?? (string)claims["name"] ?? Auth.Account(context);
                store.Update("state/users.json", new JObject(), users => users[Auth.Account(context)] = new JObject
                {
                    ["Email"] = email,
                    ["Givenname"] = email.Split('@')[0],
                    ["Surname"] = "",
                    ["OrganizationDisplayName"] = email.Contains('@') ? email.Split('@')[1] : ""
                });
                return Http.Json(User(context, store));
            });
            app.MapGet("/api/enduser/userManagement/token", (HttpContext context, string appIdentity) =>
            {
                var user = User(context, store);
                var key = Catalog.AppKey(store, appIdentity);
                var identity = (string)user["UserIdentity"];
                var now = DateTimeOffset.Now;
                string Encrypt(DateTimeOffset time) => Crypto.ForApp(time.ToString("o", CultureInfo.InvariantCulture), key, identity, crypto.Salt(context));
                return Http.Json(new JObject
                {
                    ["UserIdentity"] = identity,
                    ["CreatedAt"] = Encrypt(now),
                    ["ExpiresAt"] = Encrypt(now + tokenLifetime)
                });
            });
            app.MapDelete("/api/enduser/userManagement", (HttpContext context) =>
            {
                User(context, store);
                store.Update("state/users.json", new JObject(), users => users[Auth.Account(context)] = new JObject { ["Deactivated"] = true });
                return Results.Ok();
            });
        }

        /// <summary>The account's user: registered by sign-up, or listed by its e-mail in the shipped users.json; not once deactivated.</summary>
        private static JObject User(HttpContext context, Store store)
        {
            var account = Auth.Account(context);
            var email = (string)Auth.Claims(context)["emails"]?.First;
            var user = store.Load("state/users.json", new JObject())[account] as JObject ??
                store.List("users.json").FirstOrDefault(u => string.Equals((string)u["Email"], email, StringComparison.OrdinalIgnoreCase)) as JObject;
            if (user == null || (bool?)user["Deactivated"] == true)
            {
                throw new ApiError(StatusCodes.Status404NotFound, "API0404", "The account is not registered");
            }
            var culture = store.Load(Store.Account(account) + "/culture.json", JValue.CreateNull()) as JObject ?? store.List("cultures.json").First();
            return new JObject
            {
                ["UserIdentity"] = account,
                ["Surname"] = user["Surname"],
                ["Givenname"] = user["Givenname"],
                ["Email"] = user["Email"],
                ["UserCulture"] = culture,
                ["OrganizationDisplayName"] = user["OrganizationDisplayName"]
            };
        }
    }
}
