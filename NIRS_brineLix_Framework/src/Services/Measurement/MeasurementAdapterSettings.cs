/*
 * Options object pairing the X and Y origin types with optional interpolation; Interpolate is true
 * just when Interpolation is set.
 */
using NIRS_brineLix_Framework.Models.Helpers;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapterSettings
    {
        public SpectralDataType YOrigin { get; set; }
        public SpectralDomain XOrigin { get; set; }
        public InterpolationSettings Interpolation {get;set;}
        public bool Interpolate => Interpolation != null;
    }
}
