/*
 * Logon page that swaps its background between portrait and landscape images when a size change
 * flips the orientation.
 */
using NIRS_brineLix_Mobile.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace NIRS_brineLix_Mobile.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LogonView : CustomContentPage {

		/// <summary>
		/// Null until the first size change, so the first event always sets an image.
		/// </summary>
		bool? _isPortrait;
		public LogonView() {
			InitializeComponent();

			this.SizeChanged += OnSizeChanged;
		}

		void OnSizeChanged(object sender, EventArgs e)
		{
			// Equal height and width counts as landscape.
			var isPortrait = Height > Width;
			if (_isPortrait != isPortrait)
			{
				_isPortrait = isPortrait;
				background.Source = ImageSource.FromFile(_isPortrait.Value ? "background_portrait.png" : "background_landscape.png");
			}
		}
	}
}
