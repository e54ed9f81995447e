/*
 * The app's own factory contract, whose Get returns a System.Net.Http.HttpClient.
 */
using System.Net.Http;

namespace NIRS_brineLix_App.Factories.Http
{
    public interface IHttpClientFactory
    {
        HttpClient Get();
    }
}
