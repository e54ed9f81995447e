// Stand-in for Android.Graphics.Color and PorterDuff (Mono.Android): a colour as ARGB bytes, and the blend mode a
// tint is applied with.
namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            (R, G, B, A) = ((byte)r, (byte)g, (byte)b, (byte)a);
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public byte A { get; }

        public int ToArgb() => A << 24 | R << 16 | G << 8 | B;
    }

    public sealed class PorterDuff
    {
        public enum Mode
        {
            Overlay,
        }
    }
}
