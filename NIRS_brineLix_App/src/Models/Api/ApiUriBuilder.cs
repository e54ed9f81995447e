namespace NIRS_brineLix_App.Models.Api {
public class ApiUriBuilder : ApiUriBuilderBase<ApiUriBuilder> {
    /// <summary>
    /// No default queries. The endpoint must not be blank.
    /// </summary>
    public ApiUriBuilder(string endpoint) : base(endpoint) { }
}
}
