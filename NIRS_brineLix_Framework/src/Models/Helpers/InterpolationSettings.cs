/*
 * Plain container for interpolation start wavenumber, end wavenumber and resolution.
 */
namespace NIRS_brineLix_Framework.Models.Helpers
{
    public class InterpolationSettings
    {
        public double InterpStartWaveNumber { get; set; }
        public double InterpEndWaveNumber { get; set; }
        public double InterpResolution { get; set; }
    }
}
