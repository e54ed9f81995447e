/*
 * Pairs a received response message, which must not be null, with optional body text; the
 * one-argument constructor leaves the text null.
 */
using System.Net.Http;

namespace NIRS_brineLix_App.Models.Http
{
    public class HttpResponse
    {
        public HttpResponse(HttpResponseMessage message) : this(message, null)
        {
        }

        public HttpResponse(HttpResponseMessage message, string? content)
        {
            Preconditions.ThrowIfNull(message, nameof(message));

            Message = message;
            Content = content;
        }

        public HttpResponseMessage Message { get; }

        public string? Content { get; }
    }
}
