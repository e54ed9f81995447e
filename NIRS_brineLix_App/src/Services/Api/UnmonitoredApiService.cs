/*
 * Sends JSON requests to the backend API over a single HttpClient and turns the responses into
 * deserialized results, raw bytes or nothing. Public methods validate their arguments, resolve an
 * absolute URI from BackendConfiguration and pick a timeout before handing off to an Execute
 * helper. Each helper builds the message through CreateRequest and AddHeaders, sends it with a
 * token that combines the caller's cancellation with the per-request timeout, and checks the
 * status through EvaluateResponseMessage. On failure, HandleException maps the error to a
 * connectivity, timeout or request exception. BackendConfiguration must be set before the first
 * request, and Culture and Timeouts change every later request.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using System.Text;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Exceptions.Connectivity;
using NIRS_brineLix_App.Exceptions.Serialization;
using NIRS_brineLix_App.Factories.Http;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Models.Http;
using NIRS_brineLix_App.Models.Threading;
using NIRS_brineLix_App.Services.AppInfo;
using NIRS_brineLix_App.Services.Authentication;
using NIRS_brineLix_App.Services.DeviceConnectivity;
using NIRS_brineLix_App.Services.DeviceInfo;
using NIRS_brineLix_App.Services.Serialization;

namespace NIRS_brineLix_App.Services.Api;

public class UnmonitoredApiService : IUnmonitoredApiService
{
    private readonly IAuthenticator _authenticator;
    private readonly INetworkInfo _networkInfo;
    private readonly ISerializationService _serializationService;
    private readonly HttpClient _httpClient;
    /// <summary>
    /// Backing field for Culture; its setter also rewrites the client's Accept-Language header.
    /// </summary>
    private ReducedCulture? _reducedCulture;
    /// <summary>
    /// Starts at HttpTimeouts.Default; the Timeouts setter rejects null, so GetTimeout can always
    /// read a default from it.
    /// </summary>
    private HttpTimeouts _timeouts = HttpTimeouts.Default;

    public UnmonitoredApiService(IAppInfo appInfo, IAuthenticator authenticator, IDeviceInfo deviceInfo, IHttpClientFactory httpClientFactory, INetworkInfo networkInfo, ISerializationService serializationService)
    {
        Preconditions.ThrowIfNull(appInfo, nameof(appInfo));
        Preconditions.ThrowIfNull(authenticator, nameof(authenticator));
        Preconditions.ThrowIfNull(deviceInfo, nameof(deviceInfo));
        Preconditions.ThrowIfNull(networkInfo, nameof(networkInfo));
        Preconditions.ThrowIfNull(httpClientFactory, nameof(httpClientFactory));
        Preconditions.ThrowIfNull(serializationService, nameof(serializationService));

        _authenticator = authenticator;
        _networkInfo = networkInfo;
        _serializationService = serializationService;
        // Default headers set below live on this client instance, so they apply to every request
        // sent through it.
        _httpClient = httpClientFactory.Get();

        ConfigureHttpClient(appInfo, deviceInfo);
    }

    private void ConfigureHttpClient(IAppInfo appInfo, IDeviceInfo deviceInfo)
    {
        // The client's own timeout is switched off so that only CancellationTokenSourceWithTimout
        // enforces limits; otherwise HttpClient's 100-second default would cut off any request
        // given a longer per-call timeout.
        _httpClient.Timeout = Timeout.InfiniteTimeSpan;
        // The API version is fixed here and sent with every request.
        _httpClient.DefaultRequestHeaders.Add("Api-Version", "10");
        _httpClient.DefaultRequestHeaders.Add("App-Version", appInfo.Version);
        _httpClient.DefaultRequestHeaders.Add("Platform-Name", deviceInfo.PlatformName);
        _httpClient.DefaultRequestHeaders.Add("Platform-Version", deviceInfo.PlatformVersion);
    }

    /// <summary>
    /// Read by GetRequestUri on every call; while it is null, every request method throws
    /// InvalidOperationException.
    /// </summary>
    public BackendConfiguration? BackendConfiguration { get; set; }

    public ReducedCulture? Culture
    {
        get => _reducedCulture;
        set
        {
            _reducedCulture = value;

            // Clearing first keeps at most one language in the header, and setting null leaves no
            // Accept-Language header at all.
            _httpClient.DefaultRequestHeaders.AcceptLanguage.Clear();

            if (value is not null)
            {
                // Changing the culture affects every later request, including requests started
                // after this point on other threads.
                _httpClient.DefaultRequestHeaders.AcceptLanguage.Add(new StringWithQualityHeaderValue(value.CultureIdentity));
            }
        }
    }

    public HttpTimeouts Timeouts
    {
        get => _timeouts;
        set
        {
            Preconditions.ThrowIfNull(value, nameof(Timeouts));
            
            _timeouts = value;
        }
    }

    /// <summary>
    /// Not marked async, so a missing BackendConfiguration throws right at the call instead of
    /// through the returned task, as in the other non-async wrappers.
    /// </summary>
    public Task Ping(TimeSpan timeout = default, CancellationToken cancellationToken = default)
    {
        return Execute_NoData_NoResult(HttpMethod.Get, GetRequestUri(ApiPingUriBuilder.Instance), AuthenticationMode.Silent, GetTimeout(timeout, Timeouts.GetTimeout), cancellationToken);
    }

    /// <summary>
    /// Returns the body bytes undeserialized; error responses go through the raw
    /// EvaluateResponseMessage, which does not read the body, so the exception carries no problem
    /// details.
    /// </summary>
    public Task<byte[]> Get(ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default)
    {
        Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

        return Execute_NoData_RawResult(HttpMethod.Get, GetRequestUri(uriBuilder), authenticationMode, GetTimeout(timeout, Timeouts.GetTimeout), cancellationToken);
    }

    public Task<TResult> Get<TResult>(ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default)
    {
        Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

        return Execute_NoData_Result<TResult>(HttpMethod.Get, GetRequestUri(uriBuilder), authenticationMode, GetTimeout(timeout, Timeouts.GetTimeout), cancellationToken);
    }

    /// <summary>
    /// Fetches a single page only: the list holds that page's items, and the server's total count
    /// tells the caller how many items exist across all pages.
    /// </summary>
    public async Task<IncompleteList<TResult>> GetMultiple<TResult>(ApiPaginationUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default)
    {
        Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

        var metadata = await Execute_NoData_Result<ResponseMetadata<TResult>>(HttpMethod.Get, GetRequestUri(uriBuilder), authenticationMode, GetTimeout(timeout, Timeouts.GetTimeout), cancellationToken);

        return new IncompleteList<TResult>(metadata.Data, metadata.TotalCount);
    }

    /// <summary>
    /// Keeps requesting pages until the number of collected items reaches the server's total count,
    /// or until a page comes back empty.
    /// For example, a total of 45 with a page size of 20 takes three requests: 20, 40, then 45
    /// items.
    /// </summary>
    public async Task<List<TResult>> GetAll<TResult>(ApiPaginationUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default)
    {
        Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

        var items = new List<TResult>();

        int totalCount;

        do
        {
            // The URI is rebuilt on every pass, so each request picks up the page number advanced
            // at the end of the previous pass.
            var metadata = await Execute_NoData_Result<ResponseMetadata<TResult>>(HttpMethod.Get, GetRequestUri(uriBuilder), authenticationMode, GetTimeout(timeout, Timeouts.GetTimeout), cancellationToken);

            items.AddRange(metadata.Data);

            // This advances the caller's builder, so after the call it points past the last page
            // fetched; reusing the builder does not start again from the first page.
            uriBuilder.IncrementPageNumber();

            totalCount = metadata.TotalCount;

            // Without this exit, a server whose reported total exceeds the items it actually
            // returns would keep this loop requesting empty pages forever.
            if (metadata.Data.Count == 0)
            {
                break;
            }
        } while (items.Count < totalCount);
        
        return items;
    }

    /// <summary>
    /// Post and Put both use their own timeout defaults, PostTimeout and PutTimeout, when the
    /// caller passes no positive timeout.
    /// </summary>
    public Task Post<TData>(TData data, ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default)
    {
        Preconditions.ThrowIfNull(data, nameof(data));
        Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

        return Execute_Data_NoResult(data, HttpMethod.Post, GetRequestUri(uriBuilder), authenticationMode, GetTimeout(timeout, Timeouts.PostTimeout), cancellationToken);
    }

    public Task<TResult> Post<TData, TResult>(TData data, ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default)
    {
        Preconditions.ThrowIfNull(data, nameof(data));
        Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

        return Execute_Data_Result<TData, TResult>(data, HttpMethod.Post, GetRequestUri(uriBuilder), authenticationMode, GetTimeout(timeout, Timeouts.PostTimeout), cancellationToken);
    }

    public Task Put<TData>(TData data, ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default)
    {
        Preconditions.ThrowIfNull(data, nameof(data));
        Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

        return Execute_Data_NoResult(data, HttpMethod.Put, GetRequestUri(uriBuilder), authenticationMode, GetTimeout(timeout, Timeouts.PutTimeout), cancellationToken);
    }

    public Task<TResult> Put<TData, TResult>(TData data, ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default)
    {
        Preconditions.ThrowIfNull(data, nameof(data));
        Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

        return Execute_Data_Result<TData, TResult>(data, HttpMethod.Put, GetRequestUri(uriBuilder), authenticationMode, GetTimeout(timeout, Timeouts.PutTimeout), cancellationToken);
    }

    /// <summary>
    /// Delete sends no body and reads no result; any non-success status becomes an
    /// ApiUnsuccessfulResponseException without problem details.
    /// </summary>
    public Task Delete(ApiUriBuilder uriBuilder, AuthenticationMode authenticationMode = AuthenticationMode.Silent, TimeSpan timeout = default, CancellationToken cancellationToken = default)
    {
        Preconditions.ThrowIfNull(uriBuilder, nameof(uriBuilder));

        return Execute_NoData_NoResult(HttpMethod.Delete, GetRequestUri(uriBuilder), authenticationMode, GetTimeout(timeout, Timeouts.DeleteTimeout), cancellationToken);
    }

    private Uri GetRequestUri(ApiUriBuilderBase uriBuilder)
    {
        // Requests depend on the backend configuration being assigned first; this guard turns a
        // missing configuration into a clear error instead of a null dereference.
        var backendConfiguration = BackendConfiguration ?? throw new InvalidOperationException("BackendConfiguration must be set before executing a request");

        // The builder turns its relative path and query into an absolute URI under the configured
        // API base.
        return uriBuilder.ToAbsoluteUri(backendConfiguration.ApiUri);
    }

    /// <summary>
    /// Zero or negative means use the default: default(TimeSpan) is zero and resolves to
    /// defaultTimeout, while 30 seconds stays 30 seconds.
    /// </summary>
    private static TimeSpan GetTimeout(TimeSpan timeout, TimeSpan defaultTimeout) => timeout > TimeSpan.Zero
        ? timeout
        : defaultTimeout;

    private async Task Execute_NoData_NoResult(HttpMethod httpMethod, Uri requestUri, AuthenticationMode authenticationMode, TimeSpan timeout, CancellationToken cancellationToken)
    {
        // The request, including the token fetch, is built before the timeout source exists, so
        // authentication is bounded only by the caller's token, and its failures skip
        // HandleException.
        var request = await CreateRequest<object?>(null, httpMethod, requestUri, authenticationMode, cancellationToken);

        // Combines the caller's cancellation with the timeout; HasTimedOut later tells the two
        // causes apart.
        using var cts = new CancellationTokenSourceWithTimout(timeout, cancellationToken);

        try
        {
            // Disposing the request message also disposes its content once the send has finished.
            using var requestMessage = request.Message;
            using var responseMessage = await _httpClient.SendAsync(requestMessage, cts.Token);

            // The status is checked while the response is still undisposed; nothing from the body
            // is read here.
            EvaluateResponseMessage(request, responseMessage);
        }
        catch (Exception ex)
        {
            // HandleException throws a more specific exception whenever it can; when it returns,
            // the rethrow below keeps the original exception and its stack trace.
            HandleException(ex, request, cts);

            throw;
        }
    }

    private async Task Execute_Data_NoResult<TData>(TData data, HttpMethod httpMethod, Uri requestUri, AuthenticationMode authenticationMode, TimeSpan timeout, CancellationToken cancellationToken)
    {
        var request = await CreateRequest(data, httpMethod, requestUri, authenticationMode, cancellationToken);

        using var cts = new CancellationTokenSourceWithTimout(timeout, cancellationToken);

        try
        {
            using var requestMessage = request.Message;
            using var responseMessage = await _httpClient.SendAsync(requestMessage, cts.Token);
            
            EvaluateResponseMessage(request, responseMessage);
        }
        catch (Exception ex)
        {
            HandleException(ex, request, cts);

            throw;
        }
    }

    private async Task<byte[]> Execute_NoData_RawResult(HttpMethod httpMethod, Uri requestUri, AuthenticationMode authenticationMode, TimeSpan timeout, CancellationToken cancellationToken)
    {
        var request = await CreateRequest<object?>(null, httpMethod, requestUri, authenticationMode, cancellationToken);

        using var cts = new CancellationTokenSourceWithTimout(timeout, cancellationToken);

        try
        {
            using var requestMessage = request.Message;
            using var responseMessage = await _httpClient.SendAsync(requestMessage, cts.Token);

            // Awaited inside the try so that reading the body still falls under the same exception
            // mapping, and the response is disposed only after the bytes are read.
            return await EvaluateResponseMessage(request, responseMessage, cts.Token);
        }
        catch (Exception ex)
        {
            HandleException(ex, request, cts);
            throw;
        }
    }

    /// <summary>
    /// Delegates with a null body; CreateRequest then adds no content, so this path shares the
    /// result handling of the data-carrying variant.
    /// </summary>
    private Task<TResult> Execute_NoData_Result<TResult>(HttpMethod httpMethod, Uri requestUri, AuthenticationMode authenticationMode, TimeSpan timeout, CancellationToken cancellationToken)
    {
        return Execute_Data_Result<object?, TResult>(null, httpMethod, requestUri, authenticationMode, timeout, cancellationToken);
    }

    private async Task<TResult> Execute_Data_Result<TData, TResult>(TData data, HttpMethod httpMethod, Uri requestUri, AuthenticationMode authenticationMode, TimeSpan timeout, CancellationToken cancellationToken)
    {
        var request = await CreateRequest(data, httpMethod, requestUri, authenticationMode, cancellationToken);

        using var cts = new CancellationTokenSourceWithTimout(timeout, cancellationToken);

        try
        {
            using var requestMessage = request.Message;
            using var responseMessage = await _httpClient.SendAsync(requestMessage, cts.Token);

            // Awaited before returning so that deserialization errors are thrown inside the try
            // and the response stays alive until its content is read.
            return await EvaluateResponseMessage<TResult>(request, responseMessage, cts.Token);
        }
        catch (Exception ex)
        {
            HandleException(ex, request, cts);

            throw;
        }
    }

    /// <summary>
    /// Returns the message together with the serialized body string, which the exceptions receive
    /// so they can report what was sent.
    /// </summary>
    private async Task<HttpRequest> CreateRequest<TData>(TData? data, HttpMethod httpMethod, Uri requestUri, AuthenticationMode authenticationMode, CancellationToken cancellationToken)
    {
        var requestMessage = new HttpRequestMessage(httpMethod, requestUri);

        string? requestContent = null;

        // A null payload produces a request with no content at all, which GET, DELETE and the ping
        // rely on.
        if (data is not null)
        {
            requestContent = _serializationService.Serialize(data);

            requestMessage.Content = new StringContent(requestContent, Encoding.UTF8, "application/json");
        }

        // Headers are added last so that each request gets its own trace id and, unless the mode
        // is NoAuth, a freshly fetched token.
        await AddHeaders(requestMessage, authenticationMode, cancellationToken);

        return new HttpRequest(requestMessage, requestContent);
    }

    private async Task AddHeaders(HttpRequestMessage requestMessage, AuthenticationMode authenticationMode, CancellationToken cancellationToken)
    {
        // A new Traceparent per request gives every call its own trace header value.
        var traceparent = new Traceparent();

        requestMessage.Headers.Add("traceparent", traceparent.ToString());

        if (authenticationMode != AuthenticationMode.NoAuth)
        {
            // The authentication mode is passed through, so the authenticator decides how the
            // token is obtained; the caller's token can cancel this step.
            var token = await _authenticator.GetToken(authenticationMode, cancellationToken);
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }
    }

    /// <summary>
    /// Used by the no-result paths, which never read the body, so problem details are always null
    /// for their errors.
    /// </summary>
    private void EvaluateResponseMessage(HttpRequest request, HttpResponseMessage responseMessage)
    {
        if (!responseMessage.IsSuccessStatusCode)
        {
            var response = new HttpResponse(responseMessage, null);

            ThrowApiUnsuccessfulResponseException(request, response);
        }
    }

    private async Task<byte[]> EvaluateResponseMessage(HttpRequest request, HttpResponseMessage responseMessage, CancellationToken combinedCancellationToken)
    {
        if (!responseMessage.IsSuccessStatusCode)
        {
            var response = new HttpResponse(responseMessage, null);

            ThrowApiUnsuccessfulResponseException(request, response);
        }

        // Reached only for success codes, because ThrowApiUnsuccessfulResponseException never
        // returns.
        return await responseMessage.Content.ReadAsByteArrayAsync();
    }

    private async Task<TResult> EvaluateResponseMessage<TResult>(HttpRequest request, HttpResponseMessage responseMessage, CancellationToken combinedCancellationToken)
    {
        // The body is read before the status check, so error responses can carry parsed problem
        // details.
        var responseContent = await responseMessage.Content.ReadAsStringAsync();

        var response = new HttpResponse(responseMessage, responseContent);

        if (!responseMessage.IsSuccessStatusCode)
        {
            ThrowApiUnsuccessfulResponseException(request, response);
        }

        return EvaluateContent<TResult>(request, response);
    }

    /// <summary>
    /// DoesNotReturn lets the compiler's flow analysis know that code after a call to this method
    /// is unreachable.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.DoesNotReturn]
    private void ThrowApiUnsuccessfulResponseException(HttpRequest request, HttpResponse response)
    {
        ApiProblemDetails? problemDetails = null;

        // Only bodies that were actually read are parsed; the no-result and raw paths pass null.
        if (response.Content is not null)
        {
            try
            {
                // Parse failures are swallowed so that a non-JSON error body still leads to
                // ApiUnsuccessfulResponseException, just with null problem details.
                problemDetails = _serializationService.Deserialize<ApiProblemDetails>(response.Content);
            }
            catch (Exception)
            {
            }
        }

        throw new ApiUnsuccessfulResponseException(request, response, problemDetails);
    }

    /// <summary>
    /// Turns a success body into TResult and treats an empty body or a null deserialization result
    /// as an invalid response.
    /// </summary>
    private TResult EvaluateContent<TResult>(HttpRequest request, HttpResponse response)
    {
        try
        {
            TResult? result = default;

            if (response.Content is not null)
            {
                result = _serializationService.Deserialize<TResult>(response.Content);
            }

            // For example, a body containing only "null" deserializes to null and is rejected here
            // like a missing body.
            if (result is null)
            {
                throw new ApiInvalidResponseException(request, response);
            }

            return result;
        }
        catch (DeserializationException ex)
        {
            // Deserialization failures are wrapped with the request and response while keeping the
            // display text from the original exception.
            throw new ApiInvalidResponseException(request, response, ex)
            {
                DisplayError = ex.DisplayError
            };
        }
    }

    /// <summary>
    /// Checks run in a fixed order: lost connectivity wins over a timeout, and a timeout wins over
    /// a generic request failure; when it returns normally, the caller rethrows the original
    /// exception.
    /// </summary>
    private void HandleException(Exception ex, HttpRequest request, CancellationTokenSourceWithTimout cts)
    {
        // Any failure while the device lacks internet access is reported as unavailable internet,
        // even when the failure itself was a timeout or an error status.
        if (_networkInfo.NetworkStatus.Value!.NetworkAccess != NetworkAccess.Internet)
        {
             throw new InternetUnavailableException(ex);
        }

        // Separates a timeout from the caller's own cancellation, which reaches the last check and
        // is wrapped as an ApiRequestException.
        if (cts.HasTimedOut)
        {
            throw new ApiTimeoutException(request, ex);
        }

        // Exceptions that are already ApiException pass through unchanged, so status and content
        // errors are not wrapped a second time.
        if (ex is not ApiException)
        {
            throw new ApiRequestException(request, ex);
        }
    }
}
