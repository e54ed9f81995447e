/*
 * Shows an AppProgressBar's BarColor on Android by setting it as the background tint of the native
 * progress bar, and repaints whenever BarColor changes. OnElementChanged subscribes to
 * PropertyChanged on the new element and unsubscribes from the old one. The handler reapplies the
 * colour through SetBarColor.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using NIRS_brineLix_Mobile.Controls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AppProgressBar = NIRS_brineLix_Mobile.Controls.AppProgressBar;
using ProgressBarRenderer = Xamarin.Forms.Platform.Android.ProgressBarRenderer;

[assembly: ExportRenderer(typeof(AppProgressBar), typeof(NIRS_brineLix_Mobile.Droid.Renderers.AppProgressBarRenderer))]

namespace NIRS_brineLix_Mobile.Droid.Renderers
{
    public class AppProgressBarRenderer : ProgressBarRenderer
    {
        public AppProgressBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ProgressBar> e)
        {
            base.OnElementChanged(e);

            // Without a native Control there is nothing to tint, so no colour is applied and no
            // handler is attached.
            if (e.NewElement is AppProgressBar appProgressBar && base.Control != null)
            {
                // Overlay blends the tint with the existing track drawable instead of replacing
                // its pixels.
                base.Control.ProgressBackgroundTintMode = PorterDuff.Mode.Overlay;
                SetBarColor(appProgressBar);
                appProgressBar.PropertyChanged += ProgressBar_PropertyChanged;
            }

            if (e.OldElement is AppProgressBar oldProgressBar)
            {
                // Detaching the old element stops its colour changes from repainting this
                // renderer's control.
                oldProgressBar.PropertyChanged -= ProgressBar_PropertyChanged;
            }
        }

        private void SetBarColor(AppProgressBar progressBar)
        {
            // render progress & track bar
            global::Android.Graphics.Color barColor = progressBar.BarColor.ToAndroid();
            // A single-colour state list gives the track the same colour in every view state.
            ColorStateList colorStateList = ColorStateList.ValueOf(barColor);
            // Control property is not set during creation flow of the control; 
            // for this reason access to the member of control 
            // instead of rendererInstance(sender as ProgressBarRenderer) is used 
            base.Control.ProgressBackgroundTintList = colorStateList;
        }

        private void ProgressBar_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only BarColor changes trigger a repaint; every other property change is ignored.
            if (e.PropertyName == AppProgressBar.BarColorProperty.PropertyName)
            {
                SetBarColor((AppProgressBar)sender);
            }
        }
    }
}
