/*
 * Schema R00 reads data exactly as T00 does and only renames the Y axis of every computed spectrum
 * to reflectance.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Measurements;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapter_R00 : MeasurementAdapter_T00, IMeasurementAdapter
    {
        public MeasurementAdapter_R00(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries) : base(measurementAdapterAuxiliaries)
        {
            _schemaId = "R00";
        }

        public override async Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle)
        {
            List<Spectrum> spectra =  await base.ComputeSpectra(rawMeasurementBundle);
            // Overwrites the "-log(T)" label set by the base and leaves the X and Y values
            // unchanged.
            spectra.ForEach(s=> s.Ylabel = "-log(R)");
            return spectra;
        }
    }
}
