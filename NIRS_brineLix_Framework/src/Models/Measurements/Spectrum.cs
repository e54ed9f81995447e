using System.Collections.Generic;
using MessagePack;
using NIRS_brineLix_Framework.Models.Helpers;
using NIRS_brineLix_Framework.Validation;
using Newtonsoft.Json;

namespace NIRS_brineLix_Framework.Models.Measurements
{
    /// <summary>
    /// Represents a spectrum. In NIRS this is the users main record of interaction with the sample.
    /// </summary>
    public class Spectrum
    {
        /// <summary>
        /// Primary key
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Reference to our spectral data in the backend
        /// </summary>
        public int MeasurementId { get; set; }

        /// <summary>
        /// The wavelenghts
        /// </summary>
        public List<float> X { get; } = new List<float>();

        /// <summary>
        /// The corresponding amplitudes
        /// </summary>
        public List<float> Y { get; } = new List<float>();

        /// <summary>
        /// Label of the y-data
        /// </summary>
        [MaxStringLength(50)]
        public string Ylabel { get; set; }

        /// <summary>
        /// Label of the x-data
        /// </summary>
        [MaxStringLength(50)]
        public string Xlabel { get; set; }

        /// <summary>
        /// Identity of the device the measurements was recorded with
        /// </summary>
        [MaxStringLength(100)]
        public string Device { get; set; }
    }
}
