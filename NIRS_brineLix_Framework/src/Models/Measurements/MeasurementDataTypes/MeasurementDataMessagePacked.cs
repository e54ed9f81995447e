using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;
using NIRS_brineLix_Framework.Models.Quantities;
using NIRS_brineLix_Framework.Models.Helpers;

namespace NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes
{
    /// <summary>
    /// This class is meant to be used by Brinelix for serialization between device and PC only. Because of this the naming and representation of the data its less refined.
    /// </summary>
    [MessagePackObject()]
    public class MeasurementDataMessagePacked : IRawMeasurement
    {
        /// <summary>
        /// These bound the number of MessagePack keys, matching the two required keys (timestamp
        /// and y) and the two optional ones (x and metadata).
        /// </summary>
        public const int MinimalMessageLength = 2;
        public const int MaximalMessageLength = 4;

        /// <summary>The waveleghts of the measurement</summary>
        [Key(2)]
        public ReadOnlyCollection<float> X { get; protected set; }

        /// <summary>
        /// The amplitudes of the measurement. The key indices define the array positions on the
        /// wire and must not be renumbered.
        /// </summary>
        [Key(1)]
        public ReadOnlyCollection<float> Y { get; protected set; }

        /// <summary>The time at which the measurement was taken</summary>
        [Key(0)]
        public DateTime Timestamp { get; protected set; }

        /// <summary>Additional not specified metadata which might be relevant during spectral decompression</summary>
        [Key(3)]
        public Dictionary<string,object> Metadata { get; protected set; }

        /// <summary>
        /// A parameterless constructor; all properties stay null or default until set.
        /// </summary>
        public MeasurementDataMessagePacked() {}

        /// <summary>Constructor representing a spectrum and its metadata as it might be sent through network or serialized for storage. this constructor should be used as a start off point when constructing from various measurement hardware.</summary>
        [SerializationConstructor]
        public MeasurementDataMessagePacked(DateTime timestamp, ReadOnlyCollection<float> y, ReadOnlyCollection<float> x = null, Dictionary<string, object> metadata = null)
        {
            Timestamp = timestamp;
            X = x;
            Y = y;
            Metadata = metadata;
        }
        
        /// <summary>Converts spectral x-axis from a specified specified domain into the internal domain</summary>
        /// <param name="origin">domain of the specified x-axis</param>
        /// <returns>Returns x-axis in the internal domain inverted nanometers</returns>
        public IEnumerable<float> GetSpectrumX(SpectralDomain origin)
        {
            if (origin == SpectralDomain.Wavelength)
            {
                // Converts nm to cm⁻¹: 1e7 / 1000 nm = 10000 cm⁻¹. In any other domain X is
                // returned unchanged.
                return X.Select(x => (1e7f) / x);
            }
            return X;
        }
        
        /// <summary>Converts spectral y-value to certain data type from the internal data type inverted nanometers</summary>
        /// <param name="origin">data type for the output of the function</param>
        /// <returns>Returns y-axis in the specified spectral value</returns>
        public IEnumerable<float> GetSpectrumY(SpectralDataType origin)
        {
            if (origin == SpectralDataType.ReflectedAmplitude ||
                origin == SpectralDataType.TransmittedAmplitude)
            {
                // Converts reflected or transmitted amplitude to absorbance as -log10. Values are
                // returned as they are for other data types.
                return Y.Select(y => -SpectralHelper.SaveLog10(y));
            }
            return Y;
        }

        /// <summary>MessagePackSerializerOptions that might be used to serialize or deserialize MeasurementDataMessagePacked values. Deserializiation is not implemented yet because it is not needed.</summary>
        public static MessagePackSerializerOptions GetSerializerOptions()
        {
            // Contractless resolution handles types that carry no attributes, and the
            // primitive-object resolver handles object values in Metadata.
            IFormatterResolver resolver = CompositeResolver.Create(
                // finaly use standard resolver
                ContractlessStandardResolver.Instance,
                PrimitiveObjectResolver.Instance
            );
            return MessagePackSerializerOptions.Standard.WithResolver(resolver);
        }
    }
}
