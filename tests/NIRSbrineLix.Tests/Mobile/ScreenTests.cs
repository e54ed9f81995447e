using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.UX.Helpers.Metadata;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels;
using NIRS_brineLix_Mobile.ViewModels.Base;
using NIRS_brineLix_Mobile.Views;
using Xamarin.Forms;
using Xunit;

namespace NIRSbrineLix.Tests.Mobile
{
    /// <summary>One view model per group of screens, driven through its commands as a tap would.</summary>
    [Collection("Mobile")]
    public class ScreenTests
    {
        private readonly INavigationService _navigation;
        private readonly IFormsNavigationService _forms;

        public ScreenTests()
        {
            _ = TestPlatform.App;
            _navigation = ViewModelLocator.Resolve<INavigationService>();
            _forms = ViewModelLocator.Resolve<IFormsNavigationService>();
        }

        private T Current<T>() => Assert.IsType<T>(_forms.CurrentPage.BindingContext);

        [Fact]
        public async Task StartShowsTheConsentBannerFirstAndAcceptingItLeadsToTheLogon()
        {
            await _navigation.NavigateToInitialization();

            Current<ConsentBannerViewModel>().AcceptAllCommand.Execute(null);

            Current<LogonViewModel>();
        }

        [Fact]
        public async Task HomeOpensTheTappedUseCase()
        {
            await _navigation.NavigateToHome();

            Current<HomeViewModel>().NavigateCommand.Execute(TestPlatform.UseCase);

            Assert.Same(TestPlatform.UseCase, ViewModelLocator.Resolve<IUseCaseManager>().CurrentUseCase.Value);
            Assert.NotNull(ViewModelLocator.Resolve<IMetadataManager>().CurrentPredefinedMetadataItems.Value);
            // The app bar's action button measures on this screen.
            var appBar = _forms.CurrentPage.LogicalChildren.OfType<AppBarView>().Single();
            Assert.Same(Current<UseCaseResultsViewModel>().ActionCommand, appBar.FindByName<Button>("actionButton").Command);
        }

        [Fact]
        public async Task OnboardingReplayedFromHelpStepsOnInPlaceAndIgnoresTheBackButton()
        {
            await _navigation.NavigateToHome();
            await _navigation.NavigateTo<HelpViewModel>();

            Current<HelpViewModel>().StartOnboardingCommand.Execute(null);
            var first = Current<OnboardingViewModel>();
            first.NextCommand.Execute(null);

            var second = Current<OnboardingViewModel>();
            Assert.Equal(first.OnboardingStep.PositionOfItemToShow + 1, second.OnboardingStep.PositionOfItemToShow);
            Assert.Equal(3, _forms.NavigationStackCount);
            Assert.True(_forms.CurrentPage.SendBackButtonPressed());
            Assert.Same(second, _forms.CurrentPage.BindingContext);
        }

        [Fact]
        public async Task TimeoutSettingsRejectOutOfRangeValuesAndSaveValidOnes()
        {
            await _navigation.NavigateToHome();
            await _navigation.NavigateTo<TimeoutSettingsViewModel>();
            var settings = Current<TimeoutSettingsViewModel>();

            settings.GetTimeout.Value = settings.GetTimeoutLowerThreshold - 1;
            Assert.False(settings.GetTimeout.Validate());
            Assert.Single(settings.GetTimeout.ErrorMessages);

            settings.GetTimeout.Value = settings.GetTimeoutLowerThreshold + 1;
            settings.SaveCommand.Execute(null);

            Assert.Equal(settings.GetTimeoutLowerThreshold + 1, ViewModelLocator.Resolve<IUserAppSettingsManager>().ApiTimeouts.GetTimeoutInSeconds);
            Current<HomeViewModel>();
        }
    }
}
