// Stands in for the app's backend: device check and token, firmware binaries and encrypted scorer manifests.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace NIRSbrineLix.Backend
{
    public static class Devices
    {
        public static JToken Find(Store store, string deviceId) => store.List("devices.json").FirstOrDefault(d => (string)d["DeviceId"] == deviceId);

        public static JToken Get(Store store, string deviceId) => Find(store, deviceId) ?? throw Http.NotFound("Device " + deviceId);

        public static void Map(WebApplication app)
        {
            var store = (Store)app.Services.GetService(typeof(Store));
            var crypto = (Crypto)app.Services.GetService(typeof(Crypto));

            app.MapGet("/api/enduser/device/check", (string deviceId, string firmwareVersion) =>
            {
                var device = Get(store, deviceId);
                var firmware = device["Firmware"];
                var latest = (string)firmware?["FirmwareVersion"];
                var updateAvailable = latest != null && Version.TryParse(firmwareVersion?.Split('-')[0], out var current) &&
                    Version.Parse(latest) > current;
                return Http.Json(new JObject
                {
                    ["updateDeviceConfigAvailable"] = updateAvailable,
                    ["currentDeviceConfigIdentity"] = device["DeviceConfigIdentity"],
                    ["updateDeviceConfigMandatoryBy"] = updateAvailable ? firmware["MandatoryBy"] : null,
                    ["firmware"] = firmware == null ? null : new JObject
                    {
                        ["FirmwareVersion"] = latest,
                        ["FirmwareBlobReference"] = firmware["FirmwareBlobReference"]
                    },
                    ["setup"] = device["Setup"],
                    ["schemaIdentity"] = device["SchemaIdentity"]
                });
            });

            app.MapGet("/api/enduser/device/token", (HttpContext context, string deviceId, string appIdentity) =>
            {
                var device = Get(store, deviceId);
                var key = Catalog.AppKey(store, appIdentity);
                var serial = (string)device["Serial"];
                return Http.Json(new JObject
                {
                    ["DeviceId"] = deviceId,
                    ["Serial"] = serial == null ? null : Crypto.ForApp(serial, key, deviceId, crypto.Salt(context))
                });
            });

            app.MapGet("/api/enduser/firmware/binary/{blob}", (string blob) => Results.Bytes(store.Bytes("firmware", blob), "application/octet-stream"));

            app.MapGet("/api/enduser/scoringWebservice/identity/{scorerId}/manifest", (HttpContext context, string scorerId, string buildId, string appIdentity) =>
            {
                var downloadable = store.List("usecases.json").Any(u =>
                    (string)u["ScorerIdentity"] == scorerId && (string)u["ScorerBuildId"] == buildId && (bool?)u["ScorerIsDownloadable"] == true);
                if (!downloadable)
                {
                    throw new ApiError(StatusCodes.Status403Forbidden, "API0403", "Scorer " + scorerId + " " + buildId + " is not downloadable");
                }
                var key = Catalog.AppKey(store, appIdentity);
                var definition = System.Text.Encoding.UTF8.GetString(store.Bytes("scorers/" + scorerId, buildId + ".json"));
                return Http.Json(new JObject
                {
                    ["ScorerIdentity"] = scorerId,
                    ["BuildId"] = buildId,
                    ["Manifest"] = Crypto.Manifest(definition, key, crypto.Salt(context))
                });
            });
        }
    }
}
