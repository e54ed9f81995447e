// Stand-in for Xamarin.Forms.Platform.Android.ProgressBarRenderer: renders a ProgressBar as a native ProgressBar.
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public class ProgressBarRenderer : ViewRenderer<ProgressBar, global::Android.Widget.ProgressBar>
    {
        public ProgressBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
                SetNativeControl(new global::Android.Widget.ProgressBar(Context));
        }
    }
}
