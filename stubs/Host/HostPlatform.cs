// Stand-in for the Android head and renderer: what Forms.Init sets up on Android. Xamarin.Forms' platform
// services run on the host's UI loop; the device is an Android phone in portrait; named sizes are Android's; the
// app's [assembly: ExportRenderer] renderers are registered and created as the Android platform does; nothing is
// drawn, so a view's native size is estimated from its text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace NIRS_brineLix_Mobile.Host
{
    public sealed class HostPlatform : IPlatformServices
    {
        public static readonly Size Screen = new Size(411, 823);
        private static readonly HttpClient Http = new HttpClient();
        private static HostPlatform _current;

        private HostPlatform(UiLoop loop) => Loop = loop;

        /// <summary>The activity, the Android context renderers are created with.</summary>
        public static Android.Content.Context Context { get; } = new Android.App.Activity();

        public UiLoop Loop { get; }

        /// <summary>Sets up Xamarin.Forms (once per process) and hooks Xamarin.Essentials' MainThread to the UI loop.</summary>
        public static HostPlatform Init()
        {
            if (_current != null)
                return _current;

            var platform = new HostPlatform(new UiLoop());
            Device.PlatformServices = platform;
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            Xamarin.Essentials.MainThread.Dispatcher = platform.Loop.Post;
            Xamarin.Essentials.MainThread.IsMainThreadProvider = () => platform.Loop.IsCurrent;
            return _current = platform;
        }

        /// <summary>The renderer registered for the element's type, created with the activity and given the element, as the Android platform does; null where none is registered.</summary>
        public static IVisualElementRenderer CreateRenderer(VisualElement element)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, Context);
            renderer?.SetElement(element);
            return renderer;
        }

        public bool IsInvokeRequired => !Loop.IsCurrent;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => Loop.Post(action);

        public Ticker CreateTicker() => new LoopTicker(Loop);

        /// <summary>The app's assemblies, all loaded as on Android, so that [assembly: Dependency] registrations are found.</summary>
        public Assembly[] GetAssemblies()
        {
            var seen = new HashSet<string>();
            void Load(Assembly assembly)
            {
                foreach (var name in assembly.GetReferencedAssemblies().Where(n => seen.Add(n.Name)))
                    Load(Assembly.Load(name));
            }

            Load(typeof(HostPlatform).Assembly);
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return typeof(Button).IsAssignableFrom(targetElementType) ? 14 : 16;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await Http.GetAsync(uri, cancellationToken);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync(cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() =>
            new FolderStore(Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, "forms"));

        public void OpenUriAction(Uri uri) => Console.WriteLine($"(opens {uri})");

        public void StartTimer(TimeSpan interval, Func<bool> callback) => Loop.StartTimer(interval, callback);

        public void QuitApplication() => Environment.Exit(0);

        /// <summary>No native view measures itself here: its size is estimated from its text and font size.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as InputView)?.Text ?? "";
            var fontSize = (view as IFontElement)?.FontSize ?? 14;
            var width = Math.Max(text.Length * fontSize * 0.55, 40);
            var fitted = double.IsInfinity(widthConstraint) ? width : Math.Min(width, widthConstraint);
            var lines = Math.Max(1, Math.Ceiling(width / Math.Max(fitted, 1)));
            var size = new Size(fitted, lines * fontSize * 1.4 + (view is Label ? 0 : 16));
            return new SizeRequest(size, new Size(40, size.Height));
        }

        private sealed class PhoneInfo : DeviceInfo
        {
            public PhoneInfo() => CurrentOrientation = DeviceOrientation.Portrait;

            public override Size PixelScreenSize => new Size(Screen.Width * ScalingFactor, Screen.Height * ScalingFactor);

            public override Size ScaledScreenSize => Screen;

            public override double ScalingFactor => 2.625;
        }

        /// <summary>Drives Xamarin.Forms' animations from the UI loop at about 60 frames a second.</summary>
        private sealed class LoopTicker : Ticker
        {
            private readonly UiLoop _loop;
            private Timer _timer;

            public LoopTicker(UiLoop loop) => _loop = loop;

            protected override void EnableTimer() =>
                _timer ??= new Timer(_ => _loop.Send(__ => SendSignals(-1), null), null, 0, 16);

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        /// <summary>The device styles Android's resources provider gives (Device.Styles keys).</summary>
        private sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var resources = new ResourceDictionary();
                void Add(string key, NamedSize size) => resources.Add(key, new Style(typeof(Label))
                {
                    Setters = { new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) } },
                });
                Add(Device.Styles.TitleStyleKey, NamedSize.Title);
                Add(Device.Styles.SubtitleStyleKey, NamedSize.Subtitle);
                Add(Device.Styles.BodyStyleKey, NamedSize.Body);
                Add(Device.Styles.CaptionStyleKey, NamedSize.Caption);
                Add(Device.Styles.ListItemTextStyleKey, NamedSize.Default);
                Add(Device.Styles.ListItemDetailTextStyleKey, NamedSize.Small);
                return resources;
            }
        }

        /// <summary>The application's store for Xamarin.Forms' caches (downloaded images), a folder.</summary>
        private sealed class FolderStore : IIsolatedStorageFile
        {
            private readonly string _root;

            public FolderStore(string root) => _root = root;

            private string Full(string path) => Path.Combine(_root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
                Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
                OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
