/*
 * Builds the onboarding page's header as a row of numbered circle icons followed by a title label.
 * The constructor subscribes to the binding context's property changes, and each change of the
 * onboarding step clears the header and rebuilds it from the current step. The icon whose number
 * equals the step's position gets the Grey_Number_On_Green_Circle_Base source; the others get
 * Green_Number_On_Grey_Circle_Base.
 */
using System.ComponentModel;
using FFImageLoading.Svg.Forms;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.Extensions;
using NIRS_brineLix_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingView : Pages.CustomContentPage
    {
        private const double numberIconSizeRequest = 35;

        public OnboardingView()
        {
            InitializeComponent();
            ((INotifyPropertyChanged)BindingContext).PropertyChanged += OnboardingView_PropertyChanged;
            // Builds the header once, because no change event has fired yet.
            UpdateView();
        }

        private void OnboardingView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(OnboardingViewModel.OnboardingStep))
            {
                UpdateView();
            }
        }

        private void UpdateView()
        {
            // Clearing first stops icons from piling up on each rebuild, and leaves the header
            // empty when there is no step.
            headerStack.Children.Clear();

            if (BindingContext is OnboardingViewModel viewModel)
            {
                var step = viewModel.OnboardingStep;

                if (step != null)
                {
                    SetHeader(step);
                }
            }
        }

        private void SetHeader(Models.Onboarding.OnboardingStep step)
        {
            // For example, with 3 items and position 2, icon 2 gets the highlighted source and
            // icons 1 and 3 get the other.
            for (int i = 1; i <= step.TotalCountOfItems; i++)
            {
                headerStack.AddItem(new SvgCachedImage
                {
                    Source = i == step.PositionOfItemToShow ? string.Format(NIRS_brineLix_Mobile.Resources.Resources.VectorImageSources.Grey_Number_On_Green_Circle_Base, i) : string.Format(NIRS_brineLix_Mobile.Resources.Resources.VectorImageSources.Green_Number_On_Grey_Circle_Base, i),
                    VerticalOptions = LayoutOptions.End,
                    WidthRequest = numberIconSizeRequest,
                    HeightRequest = numberIconSizeRequest
                });
            }

            headerStack.AddItem(new Label
            {
                Style = (Style)Resources["Style_Label_Title"],
                Text = step.IsWelcomeStep ? AppResources.Welcome : step.ItemToShow.Title,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.EndAndExpand
            });
        }
    }
}
