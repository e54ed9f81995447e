using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Exceptions.Connectivity;
using NIRS_brineLix_App.Factories.Http;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Contact;
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Models.Http;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Services.AppInfo;
using NIRS_brineLix_App.Services.Authentication;
using NIRS_brineLix_App.Services.DeviceConnectivity;
using NIRS_brineLix_App.Services.DeviceInfo;
using NIRS_brineLix_App.Services.Serialization;
using Xunit;

namespace NIRSbrineLix.Tests.App
{
    public class ApiClientTests
    {
        internal class Handler : HttpMessageHandler
        {
            public readonly List<HttpRequestMessage> Requests = new List<HttpRequestMessage>();
            public Func<HttpRequestMessage, Task<HttpResponseMessage>> Respond;

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Requests.Add(request);
                return Respond(request).WaitAsync(cancellationToken);
            }

            public static HttpResponseMessage Json(HttpStatusCode status, string json) =>
                new HttpResponseMessage(status) { Content = new StringContent(json, Encoding.UTF8, "application/json") };
        }

        private class Fakes : IAppInfo, IDeviceInfo, IAuthenticator, INetworkInfo, IHttpClientFactory
        {
            public readonly Handler Handler = new Handler();
            public readonly StateSubject<NetworkStatus> Network = new StateSubject<NetworkStatus>(new NetworkStatus(NetworkAccess.Internet, new[] { NetworkProfile.Wifi }));
            public string Name => "brineLix";
            public string Version => "1.2.3";
            public string Build => "42";
            public void ShowSettings() { }
            public void TrackVersion() { }
            public string Manifacturer => "Test";
            public string Model => "Phone";
            public string PlatformName => "Android";
            public string PlatformVersion => "13";
            public BackendConfiguration BackendConfiguration { get; set; }
            public Task<string> GetToken(AuthenticationMode mode, CancellationToken ct = default) => Task.FromResult(mode == AuthenticationMode.None ? "" : "token-" + mode);
            public Task<bool> HasCachedAccount() => Task.FromResult(true);
            public Task ClearTokenCache() => Task.CompletedTask;
            public IObservableState<NetworkStatus> NetworkStatus => Network;
            public HttpClient Get() => new HttpClient(Handler);
        }

        internal static BackendConfiguration Configuration() => new BackendConfiguration(BackendStage.Development, "salt", "localhost:5001",
            new AuthenticationConfiguration("tenant", "login.localhost", "client", "policy", "api", "scope"),
            new AuthenticationOptions(false), new ContactInfo("support@localhost", "https://localhost/", "Local"));

        private readonly Fakes _fakes = new Fakes();
        private readonly UnmonitoredApiService _api;

        public ApiClientTests()
        {
            _api = new UnmonitoredApiService(_fakes, _fakes, _fakes, _fakes, _fakes, new SerializationService())
            {
                BackendConfiguration = Configuration(),
                Culture = new ReducedCulture(CultureInfo.GetCultureInfo("de-DE")),
            };
        }

        [Fact]
        public async Task Request_carries_version_platform_language_trace_and_bearer_headers()
        {
            _fakes.Handler.Respond = _ => Task.FromResult(Handler.Json(HttpStatusCode.OK, "{\"BuildId\":\"7\"}"));

            await _api.Get<Dictionary<string, string>>(new ApiUriBuilder("general/version"));

            var request = _fakes.Handler.Requests.Single();
            Assert.Equal("https://localhost:5001/api/general/version", request.RequestUri.ToString());
            Assert.Equal("10", request.Headers.GetValues("Api-Version").Single());
            Assert.Equal("1.2.3", request.Headers.GetValues("App-Version").Single());
            Assert.Equal("Android", request.Headers.GetValues("Platform-Name").Single());
            Assert.Equal("13", request.Headers.GetValues("Platform-Version").Single());
            Assert.Equal("de-DE", request.Headers.AcceptLanguage.Single().Value);
            Assert.Matches("^00-[0-9a-f]{32}-[0-9a-f]{16}-0[01]$", request.Headers.GetValues("traceparent").Single());
            Assert.Equal("Bearer token-Silent", request.Headers.Authorization.ToString());
        }

        [Fact]
        public async Task GetAll_follows_pages_until_the_total_count_and_GetMultiple_keeps_it()
        {
            _fakes.Handler.Respond = request =>
            {
                var page = request.RequestUri.Query.Contains("pageNumber=1") ? "[\"a\",\"b\"]" : "[\"c\"]";
                return Task.FromResult(Handler.Json(HttpStatusCode.OK, $"{{\"TotalCount\":3,\"PageNumber\":1,\"PageSize\":2,\"Data\":{page}}}"));
            };

            var all = await _api.GetAll<string>(new ApiPaginationUriBuilder("enduser/culture"));
            var first = await _api.GetMultiple<string>(new ApiPaginationUriBuilder("enduser/culture", SortOrder.Asc));

            Assert.Equal(new[] { "a", "b", "c" }, all);
            Assert.Contains("pageNumber=2", _fakes.Handler.Requests[1].RequestUri.Query);
            Assert.Equal(new[] { "a", "b" }, first);
            Assert.Equal(3, first.TotalCount);
            Assert.Contains("order=Asc", _fakes.Handler.Requests[2].RequestUri.Query);
        }

        [Fact]
        public async Task Error_responses_timeouts_and_offline_map_to_the_api_exceptions()
        {
            _fakes.Handler.Respond = _ => Task.FromResult(Handler.Json(HttpStatusCode.Forbidden,
                "{\"Type\":\"about:blank\",\"Title\":\"Invalid app\",\"Status\":403,\"ErrorId\":\"API0097\",\"ActivityId\":\"00-1\"}"));
            var problem = await Assert.ThrowsAsync<ApiUnsuccessfulResponseException>(() => _api.Get<string>(new ApiUriBuilder("enduser/apps/settings")));
            Assert.Equal(ApiErrorCodes.InvalidAppIdentity, problem.ProblemDetails.ErrorCode);
            Assert.Equal(HttpStatusCode.Forbidden, problem.Response.Message.StatusCode);

            _fakes.Handler.Respond = _ => Task.FromResult(Handler.Json(HttpStatusCode.ServiceUnavailable, "not json"));
            var unavailable = await Assert.ThrowsAsync<ApiUnsuccessfulResponseException>(() => _api.Delete(new ApiUriBuilder("enduser/measurement")));
            Assert.Null(unavailable.ProblemDetails);

            _fakes.Handler.Respond = _ => Task.FromResult(Handler.Json(HttpStatusCode.OK, "null"));
            await Assert.ThrowsAsync<ApiInvalidResponseException>(() => _api.Get<string>(new ApiUriBuilder("general/version")));

            _fakes.Handler.Respond = async _ => { await Task.Delay(TimeSpan.FromSeconds(5)); return Handler.Json(HttpStatusCode.OK, "{}"); };
            await Assert.ThrowsAsync<ApiTimeoutException>(() => _api.Get<string>(new ApiUriBuilder("general/version"), timeout: TimeSpan.FromMilliseconds(100)));

            _fakes.Network.SetValue(new NetworkStatus(NetworkAccess.None, Array.Empty<NetworkProfile>()));
            _fakes.Handler.Respond = _ => throw new HttpRequestException("no route");
            await Assert.ThrowsAsync<InternetUnavailableException>(() => _api.Ping());
        }
    }
}
