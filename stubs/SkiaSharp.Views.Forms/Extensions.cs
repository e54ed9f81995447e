// Stand-in for SkiaSharp.Views.Forms.Extensions (package not served): Xamarin.Forms colour to SkiaSharp colour.
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public static class Extensions
    {
        /// <summary>The default colour (components below zero) becomes transparent.</summary>
        public static SKColor ToSKColor(this Color color) =>
            color.A < 0 ? SKColors.Transparent : new SKColor(ToByte(color.R), ToByte(color.G), ToByte(color.B), ToByte(color.A));

        private static byte ToByte(double component) => (byte)System.Math.Round(component * 255);
    }
}
