using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.IoC;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Factories.Scorer;
using NIRS_brineLix_App.Repositories.BackendSettings;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Repositories.DisplayTemplate;
using NIRS_brineLix_App.Repositories.UseCase;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Services.Bundle;
using NIRS_brineLix_App.Services.DataEvaluation;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_Mobile.ViewModels.Base;
using NIRS_brineLix_App.UX.Helpers.User;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NIRSbrineLix.Tests.Mobile
{
    /// <summary>
    /// Xamarin.Forms without a renderer, set up as the console host does: platform services that run
    /// main-thread work inline, the system styles, the layer modules as IDependencies, and one App.
    /// </summary>
    internal sealed class TestPlatform : IPlatformServices
    {
        private static readonly object s_lock = new object();
        private static NIRS_brineLix_Mobile.App s_app;

        /// <summary>The one App of the test run (ViewModelLocator's container is built once per process).</summary>
        public static NIRS_brineLix_Mobile.App App
        {
            get
            {
                lock (s_lock)
                {
                    if (s_app == null)
                    {
                        // DependencyService scans the loaded assemblies once; the XAML loader must be among them.
                        _ = typeof(Xamarin.Forms.Xaml.Extensions).Assembly;
                        Device.PlatformServices = new TestPlatform();
                        DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                        DependencyService.Register<IDependencies, LayerDependencies>();
                        s_app = new NIRS_brineLix_Mobile.App();
                        // The region was chosen at an earlier start; the backend configuration is set up as the splash does.
                        ViewModelLocator.Resolve<IBackendSettingsRepository>().BackendRegion = BackendRegion.Global;
                        ViewModelLocator.Resolve<IBackendHelper>().Init().GetAwaiter().GetResult();
                    }
                    Application.Current = s_app;
                    return s_app;
                }
            }
        }

        /// <summary>The back end the app reaches, and the phone's data evaluation and scorer factory (UX/UxApp.cs).</summary>
        public static readonly UX.Backend Backend = new UX.Backend();

        public static readonly UseCase UseCase = new UseCase("USC-T.0-TST.0", "Test use case", "Test", "", "", "", "1", 1, null, null, null, "", "", "");

        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => action();
        public Ticker CreateTicker() => new NoTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(10, 10));
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) { }
        public void QuitApplication() { }
        public void StartTimer(TimeSpan interval, Func<bool> callback) { }

        private sealed class NoTicker : Ticker
        {
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        private sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var dictionary = new ResourceDictionary();
                foreach (string key in new[] { Device.Styles.BodyStyleKey, Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                    dictionary[key] = new Style(typeof(Label));
                return dictionary;
            }
        }
    }

    /// <summary>
    /// The app's layer modules as NIRS_brineLix_Mobile.Droid registers them, with a signed-in user and the back end's double.
    /// </summary>
    public sealed class LayerDependencies : IDependencies
    {
        public void RegisterTo(ContainerBuilder builder)
        {
            new NIRS_brineLix_Mobile.Droid.IoC.Dependencies().RegisterTo(builder);
            builder.RegisterSingleton<SignedInUser, IUserManager>()
                .RegisterInstance<UX.Backend, IRemoteUseCaseRepository>(TestPlatform.Backend)
                .RegisterInstance<UX.Backend, IRemoteDisplayTemplateRepository>(TestPlatform.Backend)
                .RegisterInstance<UX.Backend, IRemoteScoringBundleService>(TestPlatform.Backend)
                .RegisterInstance<UX.Backend, IRemoteScoringBundleRepository>(TestPlatform.Backend)
                .RegisterInstance<UX.Backend, IRemoteBundleDeletion>(TestPlatform.Backend)
                .RegisterInstance<UX.Backend, IApiAvailability>(TestPlatform.Backend)
                .RegisterInstance<UX.Backend, IDataEvaluationService>(TestPlatform.Backend)
                .RegisterInstance<UX.Backend, IScorerFactory>(TestPlatform.Backend);
        }
    }
}
