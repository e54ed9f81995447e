using System;
using System.Linq;
using System.Reflection;
using NIRS_brineLix_App.UX.Helpers.Bundle;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Models.Bundle;
using NIRS_brineLix_Mobile.Services.Page;
using NIRS_brineLix_Mobile.ViewModels;
using NIRS_brineLix_Mobile.ViewModels.Base;
using Xamarin.Forms;
using Xunit;

namespace NIRSbrineLix.Tests.Mobile
{
    [Collection("Mobile")]
    public class PageTests
    {
        public static TheoryData<string> ViewModels()
        {
            var data = new TheoryData<string>();
            foreach (Type type in typeof(ViewModelBase).Assembly.GetTypes().Where(t => !t.IsAbstract && typeof(ViewModelBase).IsAssignableFrom(t) && t.Name != "AppBarViewModel"))
                data.Add(type.FullName);
            return data;
        }

        [Theory]
        [MemberData(nameof(ViewModels))]
        public void EveryPageIsCreatedForItsViewModelWithItsXamlAndResources(string viewModelName)
        {
            _ = TestPlatform.App;
            Type viewModelType = typeof(ViewModelBase).Assembly.GetType(viewModelName);
            // The use case pages show the use case opened on the home page.
            ViewModelLocator.Resolve<IUseCaseManager>().SetCurrentUseCase(TestPlatform.UseCase);
            // The details page lists the results loaded on the results page; before that none are loaded.
            ViewModelLocator.Resolve<IBundleHelper>().CurrentBundles = viewModelType == typeof(UseCaseDetailsViewModel) ? new BundleCollection(TestPlatform.UseCase) : null;
            var pageService = ViewModelLocator.Resolve<IPageService>();
            MethodInfo create = typeof(IPageService).GetMethod(nameof(IPageService.CreatePageFor)).MakeGenericMethod(viewModelType);

            var page = (Page)create.Invoke(pageService, null);

            Assert.IsType(viewModelType, page.BindingContext);
        }
    }
}
