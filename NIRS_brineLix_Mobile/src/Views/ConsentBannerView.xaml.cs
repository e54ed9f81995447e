/*
 * Swaps the page's background image between portrait and landscape files as its size changes,
 * reloading the image only when the orientation actually flips.
 */
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.AttachedProperties.Automation;
using NIRS_brineLix_Mobile.Controls;
using NIRS_brineLix_Mobile.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Button = Xamarin.Forms.Button;

namespace NIRS_brineLix_Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConsentBannerView : CustomContentPage
	{
		/// <summary>
		/// Stays null until the first size change, so that first change always loads an image.
		/// </summary>
		private bool? _isPortrait;

		public ConsentBannerView()
		{
			InitializeComponent();
			SizeChanged += OnSizeChanged;
		}

		private void OnSizeChanged(object sender, System.EventArgs e)
		{
			// A square page, with height equal to width, counts as landscape.
			bool isPortrait = Height > Width;
			if (_isPortrait == isPortrait) return;

			_isPortrait = isPortrait;

			background.Source = ImageSource.FromFile(_isPortrait.Value ? "background_portrait.png" : "background_landscape.png");
		}
	}
}
