namespace NIRS_brineLix_App.Services.Api
{
    /// <summary>
    /// The API client without the circuit breaker in front.
    /// </summary>
    public interface IUnmonitoredApiService : IApiService
    {
    }
}
