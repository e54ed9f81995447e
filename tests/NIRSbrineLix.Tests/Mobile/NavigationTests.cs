using System;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels;
using NIRS_brineLix_Mobile.ViewModels.Base;
using Xunit;

namespace NIRSbrineLix.Tests.Mobile
{
    [Collection("Mobile")]
    public class NavigationTests
    {
        [Fact]
        public async Task PagesAreReplacedPushedPoppedByTheBackButtonAndPoppedToHome()
        {
            var app = TestPlatform.App;
            var navigation = ViewModelLocator.Resolve<INavigationService>();
            var forms = ViewModelLocator.Resolve<IFormsNavigationService>();

            await navigation.NavigateToLogon();
            await navigation.NavigateToHome();
            Assert.IsType<CustomNavigationPage>(app.MainPage);
            Assert.IsType<HomeViewModel>(Assert.Single(forms.NavigationStack).BindingContext);

            await navigation.NavigateTo<SettingsViewModel>();
            await navigation.NavigateTo<HelpViewModel>();
            Assert.Equal(new[] { typeof(HomeViewModel), typeof(SettingsViewModel), typeof(HelpViewModel) },
                         forms.NavigationStack.Select(page => page.BindingContext.GetType()));

            Assert.True(forms.CurrentPage.SendBackButtonPressed());
            Assert.IsType<SettingsViewModel>(forms.CurrentPage.BindingContext);

            await navigation.NavigateTo<TimeoutSettingsViewModel>();
            await navigation.NavigateBackToHome();
            Assert.IsType<HomeViewModel>(Assert.Single(forms.NavigationStack).BindingContext);
            await Assert.ThrowsAsync<ArgumentException>(() => navigation.NavigateTo<HomeViewModel>());
        }
    }
}
