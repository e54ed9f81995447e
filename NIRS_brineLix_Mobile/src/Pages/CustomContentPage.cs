using NIRS_brineLix_Mobile.ViewModels.Base;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Pages
{
    /// <summary>
    /// A page wired to its view model by name, which also gets the hardware back button.
    /// </summary>
    public class CustomContentPage : ContentPage
    {
        public CustomContentPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            ViewModelLocator.SetAutoWireViewModel(this, true);
        }

        protected override bool OnBackButtonPressed()
        {
            return BindingContext is ViewModelBase viewModel ? viewModel.OnBackButtonPressed() : base.OnBackButtonPressed();
        }
    }
}
