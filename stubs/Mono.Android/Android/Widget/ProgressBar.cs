// Stand-in for Android.Widget.ProgressBar (Mono.Android): the tint of the track behind the progress.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;

namespace Android.Widget
{
    public class ProgressBar : Android.Views.View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public ColorStateList ProgressBackgroundTintList { get; set; }

        public PorterDuff.Mode ProgressBackgroundTintMode { get; set; }
    }
}
