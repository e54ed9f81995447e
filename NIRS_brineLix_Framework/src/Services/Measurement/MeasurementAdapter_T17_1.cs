/*
 * Schema T17.1 is T17 with a wider grid of 4016 to 7000 at step 8, giving (7000 - 4016) / 8 + 1 =
 * 374 points per spectrum.
 */
using NIRS_brineLix_Framework.Models.Helpers;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapter_T17_1 : MeasurementAdapter_T17, IMeasurementAdapter
    {
        public MeasurementAdapter_T17_1(IMeasurementAdapterAuxiliaries measurementAdapterAux) : base(
            measurementAdapterAux)
        {
            _schemaId = "T17.1";
            _interpolationSettings = new InterpolationSettings
            {
                InterpStartWaveNumber = 4016,
                InterpEndWaveNumber = 7000,
                InterpResolution = 8
            };
        }
    }
}
