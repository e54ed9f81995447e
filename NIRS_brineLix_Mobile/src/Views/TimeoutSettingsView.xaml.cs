/*
 * Code-behind for a view whose XAML is compiled at build time; the constructor only builds its
 * markup.
 */
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TimeoutSettingsView
	{

		public TimeoutSettingsView()
		{
			InitializeComponent();
		}
	}
} 
