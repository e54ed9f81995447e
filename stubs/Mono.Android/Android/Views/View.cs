// Stand-in for Android.Views.View and GravityFlags (Mono.Android): a view's context, resources, background and
// padding. Nothing is drawn.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Resources Resources => Context.Resources;

        public Drawable Background { get; set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public void SetPadding(int left, int top, int right, int bottom) =>
            (PaddingLeft, PaddingTop, PaddingRight, PaddingBottom) = (left, top, right, bottom);
    }

    [Flags]
    public enum GravityFlags
    {
        Right = 5,
    }
}
