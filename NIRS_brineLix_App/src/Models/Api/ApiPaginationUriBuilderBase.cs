namespace NIRS_brineLix_App.Models.Api {
public abstract class ApiPaginationUriBuilderBase<TSelf> : ApiUriBuilderBase<TSelf> where TSelf : ApiPaginationUriBuilderBase<TSelf> {

    private int _pageNumber = 1;

    protected ApiPaginationUriBuilderBase(string endpoint, SortOrder order)
        : base(endpoint) {
        // Pages are 1-based. SetQuery overwrites the key, so incrementing replaces pageNumber
        // instead of adding a second one.
        SetQuery("pageNumber", _pageNumber.ToString());
        SetQuery("order", order.ToString());
    }

    public TSelf IncrementPageNumber() {
        _pageNumber++;
        SetQuery("pageNumber", _pageNumber.ToString());
        return (TSelf)this;
    }
}
}
