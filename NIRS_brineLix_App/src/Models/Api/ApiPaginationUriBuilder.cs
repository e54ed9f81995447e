namespace NIRS_brineLix_App.Models.Api {
public class ApiPaginationUriBuilder : ApiPaginationUriBuilderBase<ApiPaginationUriBuilder> {

    /// <summary>
    /// Sorts descending unless told otherwise. The page number starts at 1.
    /// </summary>
    public ApiPaginationUriBuilder(string endpoint, SortOrder order = SortOrder.Desc)
        : base(endpoint, order) { }
}
}
