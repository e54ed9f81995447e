/*
 * Code-behind for a XAML page built on AppBarContentPage; its only logic is loading the compiled
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NIRS_brineLix_App;
using NIRS_brineLix_App.Localization;

using NIRS_brineLix_Mobile.Pages;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AdvancedSettingsView : AppBarContentPage
	{
		public AdvancedSettingsView ()
		{
			// Builds the controls declared in the paired XAML, so named elements exist only after
			// this call.
			InitializeComponent();
		}
	}
}
