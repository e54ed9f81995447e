using OxyPlot;

namespace NIRS_brineLix_Mobile.Plots.Colors
{
    /// <summary>
    /// Hands out one line colour after another.
    /// </summary>
    public abstract class OxyColorProvider
    {
        public abstract OxyColor Next { get; }

        /// <summary>Starts again from the first colour.</summary>
        public abstract void Reset();
    }

    /// <summary>
    /// Goes through all colours of a palette and starts again after the last.
    /// </summary>
    public class RepeatAllProvider : OxyColorProvider
    {
        private readonly OxyPalette _palette;
        private int _index;

        public RepeatAllProvider(OxyPalette palette)
        {
            _palette = palette;
        }

        public override OxyColor Next => _palette.Colors[_index++ % _palette.Colors.Count];

        public override void Reset() => _index = 0;
    }

    public static class CustomOxyColors
    {
        public static readonly OxyColor DarkGrey = OxyColor.FromRgb(0x88, 0x88, 0x88);
    }

    public static class CustomOxyPalettes
    {
        public static readonly OxyPalette Spectra = new OxyPalette(
            OxyColor.FromRgb(0x8D, 0xB3, 0x3A), OxyColor.FromRgb(0x04, 0x87, 0xEB), OxyColor.FromRgb(0xF3, 0x9C, 0x12),
            OxyColor.FromRgb(0x88, 0x88, 0x88), OxyColor.FromRgb(0xC0, 0x39, 0x2B), OxyColor.FromRgb(0x8E, 0x44, 0xAD));
    }
}
