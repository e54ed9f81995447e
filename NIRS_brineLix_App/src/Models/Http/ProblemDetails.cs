/*
 * Carries the fields of a problem-details error body as read from JSON, every one optional. Each
 * constructor parameter binds to its matching property, so a field missing from the body stays
 * null.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Http
{
    public class ProblemDetails
    {
        /// <summary>
        /// The properties have no setters, so deserialized values arrive through this constructor,
        /// matched to JSON fields by name.
        /// </summary>
        [JsonConstructor]
        public ProblemDetails
        (string? type,
         string? title,
         int? status,
         string? detail,
         string? instance)
        {
            Type = type;
            Title = title;
            Status = status;
            Detail = detail;
            Instance = instance;
        }

        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "It's required for de/serialization.")]
        [JsonProperty("Type")]
        public string? Type { get; }

        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "It's required for de/serialization.")]
        [JsonProperty("Title")]
        public string? Title { get; }

        /// <summary>
        /// Nullable so that a body without a status gives null rather than 0, which a caller can
        /// tell apart from a real code.
        /// </summary>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "It's required for de/serialization.")]
        [JsonProperty("Status")]
        public int? Status { get; }

        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "It's required for de/serialization.")]
        [JsonProperty("Detail")]
        public string? Detail { get; }

        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "It's required for de/serialization.")]
        [JsonProperty("Instance")]
        public string? Instance { get; }
    }
}
