/*
 * Returns a fresh HttpClient on every call; nothing is cached or shared.
 */
using System.Net.Http;

namespace NIRS_brineLix_App.Factories.Http
{
    public class HttpClientFactory : IHttpClientFactory
    {
        public HttpClient Get()
        {
            return new HttpClient();
        }
    }
}
