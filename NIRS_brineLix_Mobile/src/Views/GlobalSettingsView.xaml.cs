/*
 * Builds the global settings page from its XAML layout and, only when a feature flag is on,
 * appends a quick-behavior settings cell wired to the view model's navigation command.
 */
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.Templates.ViewCells;
using NIRS_brineLix_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GlobalSettingsView : AppBarContentPage
	{
		public GlobalSettingsView()
		{
			InitializeComponent();

			if (FeatureFlag.ShowQuickViewBehavior)
			{
				// The cast expects BindingContext to be a GlobalSettingsViewModel by now; another
				// type throws InvalidCastException.
				var quickSettingsCell = new SettingsCell(AppResources.QuickBehavior, ((GlobalSettingsViewModel)BindingContext).NavigateToQuickBehaviorSettingsCommand, AppResources.GlobalSetting_CustomizeTheResultPopup);
				settingItems.Add(quickSettingsCell);
			}
		}
	}
}
