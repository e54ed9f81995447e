using System;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Http;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Api {
// Specified at https://tools.ietf.org/html/rfc7807 and extended by the backend.
public class ApiProblemDetails : ProblemDetails {

    [JsonConstructor]
    public ApiProblemDetails(string type, string title, int? status, string detail, string instance, string errorCode, string activityId)
        : base(type, title, status, detail, instance) {
        ErrorCode = errorCode;
        ActivityId = activityId;
    }

    /// <summary>
    /// The JSON key is ErrorId, not ErrorCode.
    /// </summary>
    [JsonProperty("ErrorId")]
    public string ErrorCode { get; }

    [JsonProperty("ActivityId")]
    public string ActivityId { get; }

    public string GetDisplayString(Error.Error fallback) {
        Preconditions.ThrowIfNull(fallback, nameof(fallback));
        // With a code, this gives "Title (Code)", for example "Not found (E42)", or just the code
        // when Title is blank. Without a code, the fallback body is used even if Title is set.
        var displayString = !string.IsNullOrWhiteSpace(ErrorCode)
            ? (!string.IsNullOrWhiteSpace(Title) ? $"{Title} ({ErrorCode})" : ErrorCode)
            : fallback.GetErrorBodyWithoutIdentifier();
        // An ActivityId that does not parse adds nothing.
        if (Traceparent.TryParse(ActivityId, out var traceparent)) {
            // Not the whole traceparent is useful for debugging, just the section regarding the backend API call
            displayString += $"{Environment.NewLine}ParentId: {traceparent.ParentId}";
        }
        return displayString;
    }
}
}
