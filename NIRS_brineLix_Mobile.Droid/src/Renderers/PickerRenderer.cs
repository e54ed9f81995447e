/*
 * Replaces the stock Picker renderer on Android and draws a chevron drawable at the right edge of
 * the native control. The icon is layered over the existing background once per renderer. The
 * right padding is widened by the icon's width plus a fixed gap so the text stops before the icon.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(Picker), typeof(NIRS_brineLix_Mobile.Droid.Renderers.PickerRenderer))]

namespace NIRS_brineLix_Mobile.Droid.Renderers
{
    public class PickerRenderer : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        private const string dropDownIcon = "chevron_down_solid";
        /// <summary>
        /// Extra pixels between the text and the icon, added to the right padding.
        /// </summary>
        private const int textIconSpacing = 30;
        /// <summary>
        /// Prevents a second icon layer and a second padding increase if the renderer receives
        /// another element.
        /// </summary>
        private bool dropDownIconAdded;

        public PickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null && !dropDownIconAdded)
            {
                // The icon is added only once, when the first element is attached, so the old background is
                // layered rather than replaced.
                AddDropDownIcon();
                dropDownIconAdded = true;
            }
        }

        private void AddDropDownIcon()
        {
            var background = Control.Background;
            var iconBackground = GetIcon();

            // The old background is the first layer, so the icon is drawn on top of it.
            Control.Background = new LayerDrawable(new Drawable[] { background, iconBackground });
            // Example: with an icon 48 wide and an existing right padding of 16, the new right
            // padding is 16 + 48 + 30 = 94.
            Control.SetPadding(Control.PaddingLeft, Control.PaddingTop, Control.PaddingRight + iconBackground.IntrinsicWidth + textIconSpacing, Control.PaddingBottom);
        }

        private BitmapDrawable GetIcon()
        {
            // The drawable is looked up by name at run time in the app's own package.
            var resourceIdChevronDownIcon = Resources.GetIdentifier(dropDownIcon, "drawable", Context.PackageName);
            var drawable = AndroidX.Core.Content.ContextCompat.GetDrawable(Context, resourceIdChevronDownIcon) as BitmapDrawable;
            // Setting a gravity keeps the bitmap at its own size, pinned to the right instead of
            // stretched across the whole control.
            drawable.Gravity = GravityFlags.Right;
            return drawable;
        }
    }
}
