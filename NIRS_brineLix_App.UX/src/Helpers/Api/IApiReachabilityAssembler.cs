/*
 * Exposes the API's reachability through an observable state that holds an ApiReachability value.
 */
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.UX.Models.Api;

namespace NIRS_brineLix_App.UX.Helpers.Api
{
    public interface IApiReachabilityAssembler
    {
        IObservableState<ApiReachability> ApiReachability { get; }
    }
}
