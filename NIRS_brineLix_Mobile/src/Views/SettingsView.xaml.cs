/*
 * Builds a settings page that, after loading its XAML, appends optional navigation cells to
 * settingItems depending on feature flags. Each cell is wired to a command on the page's
 * SettingsViewModel.
 */
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.Templates.ViewCells;
using NIRS_brineLix_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : Pages.AppBarContentPage
    {
        public SettingsView()
        {
            InitializeComponent();

            if (FeatureFlag.ShowApplicationSettings)
            {
                // The cast throws if BindingContext is not a SettingsViewModel, and a null context
                // gives a NullReferenceException.
                var applicationSettingsCell = new SettingsCell(AppResources.ApplicationSettings, ((SettingsViewModel)BindingContext).NavigateToAppliationsSettingsCommand, "");
                settingItems.Add(applicationSettingsCell);
            }

            // Checking this flag second keeps the HealthApp cell after the application settings
            // cell.
            if (FeatureFlag.ShowHealthApp)
            {
                var cell = new SettingsCell("HealthApp", ((SettingsViewModel)BindingContext).NavigateToHealthAppCommand, "");
                settingItems.Add(cell);
            }
        }
    }
}
