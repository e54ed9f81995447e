using NIRS_brineLix_Mobile.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitializationView : CustomContentPage
    {
        /// <summary>
        /// If the device is in portrait mode.
        /// </summary>
        private bool? _isPortrait;

        public InitializationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the background depending on 
        /// the device's orientation.
        /// </summary>
        private void ContentPage_SizeChanged(object sender, EventArgs e)
        {
            // A square page counts as landscape.
            bool isPortrait = Height > Width;

            // Null until the first size change, so the first call always loads an image; after
            // that the file is reloaded only when orientation flips.
            if (_isPortrait != isPortrait)
            {
                _isPortrait = isPortrait;
                background.Source = ImageSource.FromFile(_isPortrait.Value ? "background_portrait.png" : "background_landscape.png");
            }
        }
    }
}
