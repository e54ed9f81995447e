/*
 * Immutable pair of float coordinates for one spectrum sample, printed as "(X, Y)" in the current
 * culture's number format.
 */
namespace NIRS_brineLix_App.Models.Spectrum
{
    public readonly struct SpectrumPoint
    {
        public SpectrumPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }

        public float Y { get; }

        public override string ToString()
        {
            return $"({X}, {Y})";
        }
    }
}
