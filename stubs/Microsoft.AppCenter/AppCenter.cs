// Stand-in for the App Center SDK (Microsoft.AppCenter, .Analytics, .Crashes), which is not served
// here. Only the members the app calls. There is no App Center service to send to: once configured
// and started, events and errors are written to the trace output; with an empty secret the app never
// configures it and nothing is sent.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        private static readonly HashSet<Type> s_started = new HashSet<Type>();

        public static bool Configured { get; private set; }

        internal static string UserId { get; private set; }

        public static void Configure(string appSecret)
        {
            if (!string.IsNullOrWhiteSpace(appSecret))
                Configured = true;
        }

        public static void Start(params Type[] services)
        {
            if (!Configured)
                return;
            lock (s_started)
                s_started.UnionWith(services);
        }

        public static void SetUserId(string userId) => UserId = userId;

        internal static bool IsStarted(Type service)
        {
            lock (s_started)
                return s_started.Contains(service);
        }

        internal static void Send(string kind, string text, IDictionary<string, string> properties) =>
            Trace.WriteLine($"AppCenter {kind} (user {UserId}): {text} {string.Join(", ", properties?.Select(p => p.Key + "=" + p.Value) ?? Enumerable.Empty<string>())}");
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        private static bool s_enabled = true;

        public static Task SetEnabledAsync(bool enabled)
        {
            s_enabled = enabled;
            return Task.CompletedTask;
        }

        public static Task<bool> IsEnabledAsync() => Task.FromResult(s_enabled && AppCenter.IsStarted(typeof(Analytics)));

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (s_enabled && AppCenter.IsStarted(typeof(Analytics)))
                AppCenter.Send("event", name, properties);
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        private static bool s_enabled = true;

        public static Task SetEnabledAsync(bool enabled)
        {
            s_enabled = enabled;
            return Task.CompletedTask;
        }

        public static Task<bool> IsEnabledAsync() => Task.FromResult(s_enabled && AppCenter.IsStarted(typeof(Crashes)));

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            if (s_enabled && AppCenter.IsStarted(typeof(Crashes)))
                AppCenter.Send("error", $"{exception} ({attachments?.Length ?? 0} attachments)", properties);
        }
    }

    public class ErrorAttachmentLog
    {
        private ErrorAttachmentLog(byte[] data, string fileName, string contentType)
        {
            Data = data;
            FileName = fileName;
            ContentType = contentType;
        }

        public byte[] Data { get; }

        public string FileName { get; }

        public string ContentType { get; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName) =>
            new ErrorAttachmentLog(Encoding.UTF8.GetBytes(text ?? ""), fileName, "text/plain");

        public static ErrorAttachmentLog AttachmentWithBinary(byte[] data, string fileName, string contentType) =>
            new ErrorAttachmentLog(data, fileName, contentType);
    }
}
