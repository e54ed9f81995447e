/*
 * Schema T17.2 is T17 with a 4104–6992 grid at step 8, so each spectrum becomes (6992 - 4104) / 8
 * + 1 = 362 points.
 */
using NIRS_brineLix_Framework.Models.Helpers;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapter_T17_2 : MeasurementAdapter_T17
    {
        public MeasurementAdapter_T17_2(IMeasurementAdapterAuxiliaries measurementAdapterAux) : base(
            measurementAdapterAux)
        {
            _schemaId = "T17.2";
            _interpolationSettings = new InterpolationSettings
            {
                InterpStartWaveNumber = 4104,
                InterpEndWaveNumber = 6992,
                InterpResolution = 8
            };
        }
    }
}
