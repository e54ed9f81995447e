/*
 * Routes each Xamarin.Forms lifecycle event to a service resolved from ViewModelLocator: start
 * navigates to initialization, and sleep and resume go to the lifecycle helper.
 */
using NIRS_brineLix_App.UX.Helpers.AppLifecycle;
using NIRS_brineLix_Mobile.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile
{
    public partial class App : Application
    {


        public App()
        {
            // Loads the markup defined for App before any lifecycle event runs.
            InitializeComponent();
        }

        /// <summary>
        /// The override must return void, so navigation finishes after OnStart returns.
        /// </summary>
        protected override async void OnStart()
        {
            // Handle when your app starts
            await ViewModelLocator.Resolve<NIRS_brineLix_Mobile.Services.Navigation.INavigationService>()
                                                            .NavigateToInitialization();
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
            ViewModelLocator.Resolve<IAppLifecycleHelper>().Sleep();
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            ViewModelLocator.Resolve<IAppLifecycleHelper>().Resume();

        }
    }
}
