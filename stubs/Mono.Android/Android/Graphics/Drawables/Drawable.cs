// Stand-in for Android.Graphics.Drawables (Mono.Android): Drawable, BitmapDrawable (a bitmap from a PNG file, sized
// by its header) and LayerDrawable (drawables stacked). Nothing is drawn.
using System.IO;
using Android.Content.Res;
using Android.Views;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        /// <summary>The natural width in pixels; -1 where the drawable has none.</summary>
        public virtual int IntrinsicWidth => -1;
    }

    public class BitmapDrawable : Drawable
    {
        private readonly int _width;

        public BitmapDrawable(Resources res, string filepath)
        {
            // A PNG's IHDR chunk, right after the 8-byte signature and the chunk's length and type, starts with the
            // width as a big-endian 32-bit number.
            using var file = new BinaryReader(File.OpenRead(filepath));
            var header = file.ReadBytes(20);
            _width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
        }

        public override int IntrinsicWidth => _width;

        public GravityFlags Gravity { get; set; }
    }

    public class LayerDrawable : Drawable
    {
        private readonly Drawable[] _layers;

        public LayerDrawable(Drawable[] layers)
        {
            _layers = layers;
        }
    }
}
