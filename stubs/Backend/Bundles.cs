// Stands in for the app's backend: scoring and data collection bundles, calibration checks, per signed-in account.
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using NIRS_brineLix_Framework.Models.Calibration;
using NIRS_brineLix_Framework.Models.Measurements;

namespace NIRSbrineLix.Backend
{
    public static class Bundles
    {
        public static void Map(WebApplication app)
        {
            var store = (Store)app.Services.GetService(typeof(Store));
            var evaluation = (Evaluation)app.Services.GetService(typeof(Evaluation));
            var scoring = (Scoring)app.Services.GetService(typeof(Scoring));

            app.MapPost("/api/enduser/nirsScoring", async (HttpContext context) =>
            {
                var bundle = await Evaluate(context, store, evaluation);
                var useCaseIdentity = (string)bundle["NirsMeasurement"]["UseCaseIdentity"];
                var useCase = store.List("usecases.json").FirstOrDefault(u => (string)u["UseCaseIdentity"] == useCaseIdentity)
                    ?? throw Http.NotFound("Use case " + useCaseIdentity);
                var results = scoring.Score(useCase, bundle["NirsSpectraList"]);
                results.ForEach(r => r["Id"] = store.NextId("scoringResult"));
                bundle["NirsScoring"] = new JObject
                {
                    ["Id"] = store.NextId("scoring"),
                    ["Timestamp"] = DateTimeOffset.Now,
                    ["UseCaseIdentity"] = useCaseIdentity,
                    ["ScoringResultList"] = new JArray(results)
                };
                return Keep(context, store, "scoring", bundle);
            });
            app.MapPost("/api/enduser/measurement", async (HttpContext context) =>
                { return Keep(context, store, "measurement", await Evaluate(context, store, evaluation)); });

            app.MapGet("/api/enduser/nirsScoring/withSpectra", (HttpContext context, string model) =>
                Http.Page(List(context, store, "scoring").Where(b => (string)b["NirsScoring"]["UseCaseIdentity"] == model), context.Request));
            app.MapGet("/api/enduser/measurement/withSpectra", (HttpContext context, string campaignName, string sampleIdentifier) =>
                Http.Page(List(context, store, "measurement").Where(b =>
                    (campaignName == null || (string)b["NirsMeasurement"]["CampaignName"] == campaignName) &&
                    (sampleIdentifier == null || (string)b["NirsSample"]?["Identifier"] == sampleIdentifier)), context.Request));

            app.MapDelete("/api/enduser/nirsScoring/id/{id:int}", (HttpContext context, int id) => Delete(context, store, "scoring", "NirsScoring", id));
            app.MapDelete("/api/enduser/measurement/id/{id:int}", (HttpContext context, int id) => Delete(context, store,
                List(context, store, "scoring").Any(b => (int?)b["NirsMeasurement"]?["Id"] == id) ? "scoring" : "measurement", "NirsMeasurement", id));

            app.MapPost("/api/enduser/calibrationData", async (HttpContext context) =>
            {
                var calibration = await Http.Body(context.Request);
                calibration["Id"] = store.NextId("calibration");
                var validity = await evaluation.Validate(Http.As<CalibrationData>(calibration));
                if (validity != null)
                {
                    calibration["Validity"] = Http.ToJson(validity);
                }
                if (validity?.Ok == false)
                {
                    throw new ApiError(StatusCodes.Status406NotAcceptable, "API0406", validity.Reason);
                }
                store.Update(Store.Account(Auth.Account(context)) + "/calibrations.json", new JArray(), list => { ((JArray)list).Add(calibration); return 0; });
                return Http.Json(calibration);
            });
        }

        /// <summary>The posted bundle with an id for its measurement and the spectra NIRS_brineLix_Framework computes from it.</summary>
        private static async Task<JObject> Evaluate(HttpContext context, Store store, Evaluation evaluation)
        {
            var bundle = await Http.Body(context.Request);
            var measurement = bundle["NirsMeasurement"] as JObject ?? throw Http.BadRequest("API0400", "NirsMeasurement is required");
            var spectra = await evaluation.ComputeSpectra(Http.As<MultiMeasurement>(measurement));
            measurement["Id"] = store.NextId("measurement");
            bundle["NirsSpectraList"] = new JArray(spectra.Select(s => new JObject
            {
                ["Device"] = s.Device,
                ["Xlabel"] = s.Xlabel,
                ["X"] = new JArray(s.X),
                ["Ylabel"] = s.Ylabel,
                ["Y"] = new JArray(s.Y)
            }));
            return bundle;
        }

        private static IResult Keep(HttpContext context, Store store, string kind, JObject bundle)
        {
            store.Update($"{Store.Account(Auth.Account(context))}/{kind}.json", new JArray(), list => { ((JArray)list).Add(bundle); return 0; });
            return Http.Json(bundle);
        }

        private static JArray List(HttpContext context, Store store, string kind) => store.List($"{Store.Account(Auth.Account(context))}/{kind}.json");

        private static IResult Delete(HttpContext context, Store store, string kind, string part, int id) =>
            store.Update($"{Store.Account(Auth.Account(context))}/{kind}.json", new JArray(), list =>
            {
                var bundle = list.FirstOrDefault(b => (int?)b[part]?["Id"] == id) ?? throw Http.NotFound($"{part} {id}");
                bundle.Remove();
                return Results.Ok();
            });
    }
}
