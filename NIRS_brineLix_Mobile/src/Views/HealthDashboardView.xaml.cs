/*
 * Builds the health dashboard page and resets the look of five overlay buttons whenever the page
 * scrolls. Each button is found by name inside its own metric content view once, in the
 * constructor, and the scroll handler captures all five.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HealthDashboardView {
    public HealthDashboardView() {
        // Must run first: it creates the named content views and the scroller that the following
        // lines read.
        InitializeComponent();

        // Every content view has its own element named OverlayButton, so the same name yields five
        // different buttons; the cast throws if the element is not a Button.
        var OverlayButtonHydra = (Button)HydraContentView.FindByName("OverlayButton");
        var OverlayButtonActivity = (Button)ActivityContentView.FindByName("OverlayButton");
        var OverlayButtonFat = (Button)FatContentView.FindByName("OverlayButton");
        var OverlayButtonSleep = (Button)SleepContentView.FindByName("OverlayButton");
        var OverlayButtonSpo = (Button)SpoContentView.FindByName("OverlayButton");

        // Any scroll event clears the background colour and forces the Normal visual state on all
        // five buttons, so an earlier highlight does not remain.
        scroller.Scrolled += (sender, args) => {
            OverlayButtonHydra.BackgroundColor = Color.Transparent;
            VisualStateManager.GoToState(OverlayButtonHydra, "Normal");
            OverlayButtonActivity.BackgroundColor = Color.Transparent;
            VisualStateManager.GoToState(OverlayButtonActivity, "Normal");
            OverlayButtonFat.BackgroundColor = Color.Transparent;
            VisualStateManager.GoToState(OverlayButtonFat, "Normal");
            OverlayButtonSleep.BackgroundColor = Color.Transparent;
            VisualStateManager.GoToState(OverlayButtonSleep, "Normal");
            OverlayButtonSpo.BackgroundColor = Color.Transparent;
            VisualStateManager.GoToState(OverlayButtonSpo, "Normal");
        };
    }


}
