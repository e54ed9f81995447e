using System.Collections.Generic;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Api {
public class ResponseMetadata<T> {

    [JsonConstructor]
    public ResponseMetadata(int totalCount, int pageNumber, int pageSize, List<T> data) {
        TotalCount = totalCount;
        PageNumber = pageNumber;
        PageSize = pageSize;
        // A missing or null data array becomes an empty list. The counts are taken unchecked.
        Data = data ?? new List<T>();
    }

    [JsonProperty(nameof(TotalCount))]
    public int TotalCount { get; }

    [JsonProperty(nameof(PageNumber))]
    public int PageNumber { get; }

    [JsonProperty(nameof(PageSize))]
    public int PageSize { get; }

    [JsonProperty(nameof(Data))]
    public List<T> Data { get; }
}
}
