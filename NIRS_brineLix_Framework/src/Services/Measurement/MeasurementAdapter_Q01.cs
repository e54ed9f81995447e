/*
 * Schema Q01 reuses the M00 adapter and changes only the schema id and the settings it assigns to
 * the inherited _settings field.
 */
using NIRS_brineLix_Framework.Models.Helpers;
using NIRS_brineLix_Framework.Models.Measurements;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapter_Q01 : MeasurementAdapter_M00, IMeasurementAdapter
    {
        public MeasurementAdapter_Q01(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries)
            : base(measurementAdapterAuxiliaries)
        {
            _schemaId = "Q01";

            // Setting Interpolation makes Interpolate true, and the 5900–10604 grid at step 8
            // yields 589 points.
            _settings = new MeasurementAdapterSettings
            {
                Interpolation = new InterpolationSettings
                {
                    InterpStartWaveNumber = 5900,
                    InterpEndWaveNumber = 10604,
                    InterpResolution = 8
                },
                XOrigin = SpectralDomain.Wavelength,
                YOrigin = SpectralDataType.TransmittedAmplitude
            };
        }
    }
}
