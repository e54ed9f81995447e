// Stand-in for AndroidX.Core.Content.ContextCompat (Xamarin.AndroidX.Core): a drawable of the app's resources.
using Android.Content;
using Android.Graphics.Drawables;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
    }
}
