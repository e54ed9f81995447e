// Stand-in for the Android head and renderer: the web view's browser. It loads a WebView's source (HTML as
// given, a URL over HTTP), reports Navigating/Navigated as Android's WebView client does, and keeps the page's
// text for the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Host
{
    internal static class WebPage
    {
        private const int ShownLines = 30;
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        private static readonly ConditionalWeakTable<WebView, string[]> Texts = new ConditionalWeakTable<WebView, string[]>();

        public static string Describe(WebViewSource source) =>
            source is UrlWebViewSource url ? url.Url : source is HtmlWebViewSource ? "html" : source.GetType().Name;

        public static IEnumerable<string> TextOf(WebView web)
        {
            if (!Texts.TryGetValue(web, out var lines))
                return new[] { "(loading)" };
            return lines.Length <= ShownLines ? lines : lines.Take(ShownLines).Append($"(... {lines.Length - ShownLines} more lines)");
        }

        public static async void Load(WebView web, WebViewSource source)
        {
            var controller = (IWebViewController)web;
            var url = (source as UrlWebViewSource)?.Url ?? (source as HtmlWebViewSource)?.BaseUrl ?? "";
            Texts.Remove(web);
            controller.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url));
            var result = WebNavigationResult.Success;
            string html;
            try
            {
                html = source is HtmlWebViewSource page ? page.Html : await Http.GetStringAsync(url);
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is OperationCanceledException || ex is InvalidOperationException)
            {
                html = ex.Message;
                result = WebNavigationResult.Failure;
            }

            if (web.Source != source)
                return;
            Texts.AddOrUpdate(web, Lines(html ?? ""));
            controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result));
        }

        private static string[] Lines(string html)
        {
            var text = Regex.Replace(html, @"<(script|style)[\s\S]*?</\1>", "", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<(br|/p|/div|/h\d|/li|/tr)[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]+>", ""));
            return text.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim()).Where(l => l.Length > 0).ToArray();
        }
    }
}
