/*
 * Builds the item template for the results list: each item becomes a ScoringList bound to that
 * item as its bundle. Its delete and navigate commands are bound to the enclosing
 * UseCaseResultsViewModel. A "SwipeView" style is looked up in page resources first, then
 * application resources.
 */
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.Templates.SwipeViews;
using NIRS_brineLix_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UseCaseResultsView : AppBarContentPage
    {
        private DataTemplate CreateScoringListTemplate()
        {
            return new DataTemplate(() =>
            {
                var scoringList = new ScoringList();

                // The "." path binds the item itself, the bundle, rather than one of its
                // properties.
                scoringList.SetBinding(ScoringList.BundleProperty, ".");

                // The item's own binding context is the bundle, so the command is found by walking
                // up to the nearest ancestor whose binding context is a UseCaseResultsViewModel.
                scoringList.SetBinding(ScoringList.DeletionCommandProperty,
                    new Binding("DeleteScoringCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UseCaseResultsViewModel))));

                scoringList.SetBinding(ScoringList.NavigationCommandProperty,
                    new Binding("NavigateToDetailsCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UseCaseResultsViewModel))));

                // Page resources take precedence and application resources are the fallback.
                // Application.Current is checked for null first. If neither dictionary has the
                // key, the control keeps its default style.
                if (Resources.TryGetValue("SwipeView", out object style)
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("SwipeView", out style)))
                {
                    scoringList.Style = (Style)style;
                }

                return scoringList;
            });
        }
    }
}
