/*
 * Holds one processed spectrum as paired X and Y float lists with their axis labels and a hardware
 * identifier. Json.NET builds it through the public constructor, and LiteDB through the private
 * parameterless one plus the field mappings. GetPoints zips the two lists index by index into
 * SpectrumPoint values after checking that both lists are present and equally long.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using LiteDB;

namespace NIRS_brineLix_App.Models.Spectrum
{
    public class ProcessedSpectrum
    {
        [JsonConstructor]
        public ProcessedSpectrum(string hardwareIdentifier, string xlabel, List<float> x, string ylabel, List<float> y)
        {
            HardwareIdentifier = hardwareIdentifier;
            Xlabel = xlabel;
            X = x;
            Ylabel = ylabel;
            Y = y;
        }
        
        /// <summary>
        /// LiteDB creates the object through this constructor, and the private init setters let the
        /// mapped properties be filled after it runs.
        /// </summary>
        [BsonCtor]
        private ProcessedSpectrum()
        {
            
        }

        /// <summary>
        /// This value is stored under the property name in the database but is read and written as
        /// "Device" in JSON.
        /// </summary>
        [BsonField(nameof(HardwareIdentifier))]
        [JsonProperty("Device")]
        public string HardwareIdentifier { get; private init; }

        [BsonField("Xlabel")]
        [JsonProperty("Xlabel")]
        public string Xlabel { get; private init; }
        
        [BsonField("X")]
        [JsonProperty("X")]
        public List<float> X { get; private init; }
        
        [BsonField("Ylabel")]
        [JsonProperty("Ylabel")]
        public string Ylabel { get; private init; }
        
        [BsonField("Y")]
        [JsonProperty("Y")]
        public List<float> Y { get; private init; }

        /// <summary>
        /// Convert the <see cref="X"/> and <see cref="Y"/> values into a list of <see cref="SpectrumPoint"/>.
        /// </summary>
        public List<SpectrumPoint> GetPoints()
        {
            if (X == null)
            {
                throw new InvalidOperationException("X is null");
            }

            if (Y == null)
            {
                throw new InvalidOperationException("Y is null");
            }

            // With three X values and two Y values this throws, rather than pairing past the end
            // of Y.
            if (X.Count != Y.Count)
            {
                throw new InvalidOperationException("X and Y data do not have the same number of data points.");
            }

            List<SpectrumPoint> renderSpectrumPoints = new List<SpectrumPoint>();
            // Points keep list order, so X[0] pairs with Y[0]; two empty lists yield an empty
            // result.
            for (var i = 0; i < X.Count; i++)
            {
                renderSpectrumPoints.Add(new SpectrumPoint(X[i], Y[i]));
            }

            return renderSpectrumPoints;
        }
    }
}
