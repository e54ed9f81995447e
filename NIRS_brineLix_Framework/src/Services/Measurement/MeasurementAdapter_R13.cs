/*
 * Schema R13 takes the spectra produced by T13 and relabels their Y axis as reflectance, leaving
 * the data itself untouched.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Measurements;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapter_R13 : MeasurementAdapter_T13, IMeasurementAdapter
    {
        private readonly IMeasurementAdapterAuxiliaries _measurementAdapterAux;

        public MeasurementAdapter_R13(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries) : base(measurementAdapterAuxiliaries)
        {
            _schemaId = "R13";
        }
        public override async Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle)
        {
            List<Spectrum> spectra =  await base.ComputeSpectra(rawMeasurementBundle);
            // Runs after the base call has finished, so every returned spectrum carries "-log(R)"
            // whatever label the base set.
            spectra.ForEach(s=> s.Ylabel = "-log(R)");
            return spectra;
        }
    }
}
