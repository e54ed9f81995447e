/*
 * Pairs an outgoing request message, which must not be null, with optional body text; the
 * one-argument constructor leaves the text null.
 */
using System.Net.Http;

namespace NIRS_brineLix_App.Models.Http
{
    public class HttpRequest
    {
        public HttpRequest(HttpRequestMessage message) : this(message, null)
        {
        }

        public HttpRequest(HttpRequestMessage message, string? content)
        {
            Preconditions.ThrowIfNull(message, nameof(message));

            Message = message;
            Content = content;
        }

        public HttpRequestMessage Message { get; }

        public string? Content { get; }
    }
}
