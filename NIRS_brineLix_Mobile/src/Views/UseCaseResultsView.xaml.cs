/*
 * Shows a list of scorings and pops up the latest scoring as an overlay whenever the view model
 * reports a change to LatestScoring. The constructor subscribes to property changes, passes the
 * view model's list content provider into the list's item template, and builds one
 * FadeInOutAnimation that every later popup reuses. While the popup shows, the overlay and its
 * background frame take input and the list does not. When the animation finishes, these settings
 * are reversed. The close button, and optionally a tap on the background, abort the running
 * animation.
 */
using System;
using NIRS_brineLix_Mobile.Animations;
using NIRS_brineLix_Mobile.Extensions;
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.Templates.ContentViews;
using NIRS_brineLix_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UseCaseResultsView : AppBarContentPage
    {
        private readonly FadeInOutAnimation _scoringAnimation;

        public UseCaseResultsView()
        {
            InitializeComponent();
            
            ((System.ComponentModel.INotifyPropertyChanged)BindingContext).PropertyChanged += BindingContext_PropertyChanged;
            SetContentProviderForScoringList();
            _scoringAnimation = InitializePopUpSettings();
        }

        private FadeInOutAnimation InitializePopUpSettings()
        {
            var vm = (UseCaseResultsViewModel)BindingContext;
            // Without an auto-close time the cycle is five minutes, for example 300000 ms after
            // the uint cast.
            var animationDuration = vm.ShouldCloseAfterTime 
                ? vm.TimeAfterPopUpCloses
                : TimeSpan.FromMinutes(5);

            var scoringAnimation = new FadeInOutAnimation(latestScoring)
            {
                AnimationCycleDurationInMillis = (uint)animationDuration.TotalMilliseconds
            };

            if (vm.ShouldCloseOnClickOutside)
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) => {
                    // This reads the field rather than the local, and the constructor assigns that
                    // field when this method returns, before any tap can occur.
                    _scoringAnimation.Abort();
                };
                backgroundFrame.GestureRecognizers.Add(tapGestureRecognizer);
            }

            return scoringAnimation;
        }

        private void BindingContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(UseCaseResultsViewModel.LatestScoring))
            {
                RunScoringResultAnimation();
            }
        }

        private void RunScoringResultAnimation()
        {
            _scoringAnimation.Run(fadeInFinished: () => {
                scorings.InputTransparent = true;
                latestScoring.IsVisible = true;
                latestScoring.InputTransparent = false;
                backgroundFrame.InputTransparent = false;
                backgroundFrame.IsVisible = true;
                scorings.ScrollTo(0);
            }, animationFinished: () => {
                scorings.InputTransparent = false;
                latestScoring.IsVisible = false;
                latestScoring.InputTransparent = true;
                backgroundFrame.InputTransparent = true;
                backgroundFrame.IsVisible = false;
            });
        }

        private void SetContentProviderForScoringList()
        {
            var contentProvider = this.GetBindingContextAs<UseCaseResultsViewModel>()?.DisplayTemplate?.ListContentProvider;
            // If the view model, its DisplayTemplate or its provider is null, the item template is
            // left unchanged.
            if (contentProvider != null)
            {
                scorings.ItemTemplate.Values.Add(ScoringList.ResultDisplayContentProviderProperty, contentProvider);
            }
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            _scoringAnimation.Abort();
        }
    }
}
