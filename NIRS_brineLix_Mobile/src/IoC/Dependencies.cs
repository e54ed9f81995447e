/*
 * Registers this project's mobile services and helpers in the container. Each is registered as a
 * singleton against its interface, so every consumer, such as NavigationHelper, shares one
 * instance. The identifier service and the renderer helper are bound to their null and do-nothing
 * variants.
 */
using NIRS_brineLix_App.IoC;
using NIRS_brineLix_App.UX.Services.UserInteraction;
using NIRS_brineLix_Mobile.Helpers.Automation;
using NIRS_brineLix_Mobile.Helpers.Navigation;
using NIRS_brineLix_Mobile.Services.Automation;
using NIRS_brineLix_Mobile.Services.BarcodeScanner;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.Services.Page;
using NIRS_brineLix_Mobile.Services.UserInteraction;
using NIRS_brineLix_Mobile.Services.Validation;

namespace NIRS_brineLix_Mobile.IoC
{
    public class Dependencies : IDependencies
    {
        public void RegisterTo(ContainerBuilder builder)
        {
            // Each RegisterSingleton call names the implementation first and the interface second,
            // and returns the builder, which lets the calls be chained. The statement ends with a
            // trailing semicolon on its own line.
            builder
                .RegisterSingleton<BarcodeScannerService, IBarcodeScannerService>()
                .RegisterSingleton<FormsNavigationService, IFormsNavigationService>()
                .RegisterSingleton<NullIdentifierService, IIdentifierService>()
                .RegisterSingleton<InternalNavigationService, IInternalNavigationService>()
                .RegisterSingleton<NavigationHelper, INavigationHelper>()
                .RegisterSingleton<NavigationService, INavigationService>()
                .RegisterSingleton<PageService, IPageService>()
                .RegisterSingleton<DummyRendererHelper, IRendererHelper>()
                .RegisterSingleton<UserInteractionService, IUserInteractionService>()
                .RegisterSingleton<ValidatableObjectHandler, IValidatableObjectHandler>()
            ;
        }
    }
}
