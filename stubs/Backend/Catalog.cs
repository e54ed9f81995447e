// Stands in for the app's backend: version, app registration, settings, cultures, use cases, templates, campaigns, reference targets, feedback.
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Newtonsoft.Json.Linq;

namespace NIRSbrineLix.Backend
{
    public static class Catalog
    {
        public static void Map(WebApplication app)
        {
            var store = (Store)app.Services.GetService(typeof(Store));

            app.MapGet("/api/general/ping", () => Results.Ok());
            app.MapGet("/api/general/version", () => Http.Json(new JObject
            {
                ["BuildId"] = typeof(Catalog).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
            }));

            app.MapPost("/api/enduser/app", async (HttpRequest request) =>
            {
                var registration = await Http.Body(request);
                var identity = (Guid?)registration["AppIdentity"] ?? throw Http.BadRequest("API0097", "AppIdentity is required");
                Crypto.PublicKey(registration["PublicKey"]);
                store.Update("state/apps.json", new JObject(), apps => apps[identity.ToString()] = registration["PublicKey"]);
                return Results.Ok();
            });

            app.MapGet("/api/enduser/apps/settings", (HttpContext context) =>
                Http.Json(store.Load(Store.Account(Auth.Account(context)) + "/settings.json", JValue.CreateNull()) is JObject settings
                    ? settings : throw Http.NotFound("User settings")));
            app.MapPut("/api/enduser/apps/settings", async (HttpContext context) =>
            {
                var settings = await Http.Body(context.Request);
                store.Update(Store.Account(Auth.Account(context)) + "/settings.json", settings, _ => 0);
                return Results.Ok();
            });

            app.MapGet("/api/enduser/culture", (HttpRequest request) => Http.Page(store.List("cultures.json"), request));
            app.MapPost("/api/enduser/culture", async (HttpContext context) =>
            {
                var identity = (string)(await Http.Body(context.Request))["CultureIdentity"];
                var culture = store.List("cultures.json").FirstOrDefault(c => string.Equals((string)c["CultureIdentity"], identity, StringComparison.OrdinalIgnoreCase))
                    ?? throw Http.BadRequest("API0400", "Culture " + identity + " is not supported");
                store.Update(Store.Account(Auth.Account(context)) + "/culture.json", culture, _ => 0);
                return Results.Ok();
            });

            app.MapGet("/api/enduser/useCase", (HttpRequest request) =>
            {
                var deviceId = (string)request.Query["deviceId"];
                var deviceType = deviceId == null ? null : (string)Devices.Find(store, deviceId)?["DeviceType"] ?? "";
                return Http.Page(store.List("usecases.json").Where(u => deviceType == null || (string)u["DeviceType"] == deviceType), request);
            });
            app.MapGet("/api/enduser/useCase/picture/{blob}", (string blob) => Results.Bytes(store.Bytes("pictures", blob), ContentType(blob)));
            app.MapGet("/api/enduser/display", (HttpRequest request) => Http.Page(store.List("displays.json"), request));
            app.MapGet("/api/enduser/parameter/identity/{id}", (string id) =>
                Http.Json(store.Load("parameters.json", new JObject())[id] ?? throw Http.NotFound("Parameter template " + id)));
            app.MapGet("/api/enduser/campaign", (HttpRequest request) =>
            {
                var closed = bool.TryParse(request.Query["isClosedEquals"], out var c) ? c : (bool?)null;
                return Http.Page(store.List("campaigns.json").Where(k => closed == null || (bool)k["IsClosed"] == closed), request);
            });
            app.MapGet("/api/enduser/calibrationReferenceTarget/identity/{id}", (string id) =>
                Http.Json(store.Load("referenceTargets.json", new JObject())[id] ?? throw Http.NotFound("Calibration reference target " + id)));

            app.MapPost("/api/enduser/feedback", async (HttpContext context) =>
            {
                var feedback = await Http.Body(context.Request);
                feedback["ReceivedAt"] = DateTimeOffset.Now;
                store.Update(Store.Account(Auth.Account(context)) + "/feedback.json", new JArray(), list => { ((JArray)list).Add(feedback); return 0; });
                return Results.Ok();
            });

            app.MapGet("/", () => Results.Bytes(store.Bytes("resources", "index.htm"), "text/html"));
            app.MapGet("/resources/{**path}", (string path) => Results.Bytes(store.Bytes("resources", path), ContentType(path)));
        }

        /// <summary>The public key the app registered under this identity; API0097 when there is none.</summary>
        public static RSAParameters AppKey(Store store, string appIdentity) =>
            Guid.TryParse(appIdentity, out var id) && store.Load("state/apps.json", new JObject())[id.ToString()] is JObject key
                ? Crypto.PublicKey(key)
                : throw new ApiError(StatusCodes.Status400BadRequest, "API0097", "Invalid app identity " + appIdentity);

        private static string ContentType(string name) =>
            new FileExtensionContentTypeProvider().TryGetContentType(name, out var type) ? type : "application/octet-stream";
    }
}
