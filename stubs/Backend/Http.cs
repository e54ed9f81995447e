// Stands in for the app's backend: JSON bodies, paging as ResponseMetadata and RFC 7807 errors, as the app reads them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace NIRSbrineLix.Backend
{
    public static class Http
    {
        public const int PageSize = 20;

        public static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            Culture = CultureInfo.InvariantCulture,
            NullValueHandling = NullValueHandling.Ignore,
            DateParseHandling = DateParseHandling.DateTimeOffset,
            Converters = { new StringEnumConverter() }
        });

        public static JToken ToJson(object value) => value as JToken ?? JToken.FromObject(value, Serializer);

        public static IResult Json(object value) => Results.Text(ToJson(value).ToString(Formatting.None), "application/json");

        public static async Task<JObject> Body(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            using var json = new JsonTextReader(new StringReader(await reader.ReadToEndAsync())) { DateParseHandling = DateParseHandling.None };
            return JObject.Load(json);
        }

        public static T As<T>(JToken token) => token.ToObject<T>(Serializer);

        /// <summary>One page (pageNumber, order Asc|Desc) of items given in ascending order, as ResponseMetadata.</summary>
        public static IResult Page(IEnumerable<JToken> ascending, HttpRequest request)
        {
            var items = ascending.ToList();
            if (string.Equals(request.Query["order"], "Desc", StringComparison.OrdinalIgnoreCase))
            {
                items.Reverse();
            }
            var pageNumber = int.TryParse(request.Query["pageNumber"], out var n) && n > 0 ? n : 1;
            var data = items.Skip((pageNumber - 1) * PageSize).Take(PageSize);
            return Json(new JObject
            {
                ["TotalCount"] = items.Count,
                ["PageNumber"] = pageNumber,
                ["PageSize"] = PageSize,
                ["Data"] = new JArray(data)
            });
        }

        public static Task Problem(HttpContext context, int status, string errorId, string detail)
        {
            context.Response.Clear();
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/problem+json";
            return context.Response.WriteAsync(new JObject
            {
                ["Type"] = "https://tools.ietf.org/html/rfc7231#section-6",
                ["Title"] = Microsoft.AspNetCore.WebUtilities.ReasonPhrases.GetReasonPhrase(status),
                ["Status"] = status,
                ["Detail"] = detail,
                ["Instance"] = context.Request.Path.Value,
                ["ErrorId"] = errorId,
                ["ActivityId"] = context.Request.Headers["traceparent"].ToString()
            }.ToString(Formatting.None));
        }

        public static ApiError NotFound(string what) => new ApiError(StatusCodes.Status404NotFound, "API0404", what + " not found");

        public static ApiError BadRequest(string errorId, string detail) => new ApiError(StatusCodes.Status400BadRequest, errorId, detail);
    }
}
