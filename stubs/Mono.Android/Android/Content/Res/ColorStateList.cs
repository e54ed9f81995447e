// Stand-in for Android.Content.Res.ColorStateList (Mono.Android): the colour a view takes in each state; here one
// colour for all states.
using Android.Graphics;

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        private ColorStateList(int defaultColor)
        {
            DefaultColor = defaultColor;
        }

        public int DefaultColor { get; }

        public static ColorStateList ValueOf(Color color) => new ColorStateList(color.ToArgb());
    }
}
