// Stand-in for Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer: renders a Picker as a native EditText (the
// choice itself is the host's prompt).
using Android.Content;
using Android.Widget;

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        public PickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
                SetNativeControl(new EditText(Context));
        }
    }
}
