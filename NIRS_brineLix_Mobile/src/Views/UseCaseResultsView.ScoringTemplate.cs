using NIRS_brineLix_Mobile.Templates.ContentViews;
using NIRS_brineLix_Mobile.Templates.SwipeItems;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Views
{
    public partial class UseCaseResultsView
    {
        /// <summary>
        /// The item template loader that InitializeComponent (.2) hands to the scorings list: one
        /// scoring per row, opened by a tap and deleted by a swipe, with the page's commands. The
        /// template's Values (the display template's list provider) go to the ScoringList, as
        /// Xamarin.Forms sets them only on the root it gets back, the SwipeView.
        /// </summary>
        private sealed class ScoringTemplate
        {
            public object[] parentValues;
            public UseCaseResultsView root;

            public object LoadDataTemplate()
            {
                var scoringList = new ScoringList();
                foreach (var value in ((DataTemplate)parentValues[0]).Values)
                    scoringList.SetValue(value.Key, value.Value);
                scoringList.SetBinding(ScoringList.BundleProperty, new Binding("."));
                scoringList.SetBinding(ScoringList.CommandProperty, new Binding("BindingContext.NavigateToDetailsCommand", source: root));

                var deletion = new DeletionSwipe();
                deletion.SetBinding(DeletionSwipe.BundleProperty, new Binding("."));
                deletion.SetBinding(DeletionSwipe.CommandProperty, new Binding("BindingContext.DeleteScoringCommand", source: root));

                var swipeView = new SwipeView { RightItems = deletion, Content = scoringList };
                swipeView.SetDynamicResource(StyleProperty, "SwipeView");
                return swipeView;
            }
        }
    }
}
