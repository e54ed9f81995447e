/*
 * Exposes API availability as an observable state with a current value.
 */
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Observable;


namespace NIRS_brineLix_App.Services.Api
{
    public interface IApiAvailability
    {
        IObservableState<ApiAvailability> ApiAvailability { get; }
    }
}
