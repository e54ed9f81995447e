/*
 * Wraps a framework Spectrum in a ProcessedSpectrum, passing positional arguments in this order:
 * device, x label, x values, y label, y values.
 */
using NIRS_brineLix_App.Models.Spectrum;

namespace NIRS_brineLix_App.Adapter.Framework.Extensions
{
    public static class SpectrumExtensions
    {
        public static ProcessedSpectrum ConvertToProcessedSpectrum(this NIRS_brineLix_Framework.Models.Measurements.Spectrum @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            return new ProcessedSpectrum(@this.Device, @this.Xlabel, @this.X, @this.Ylabel, @this.Y);
        }
    }
}
