/*
 * Describes the settings of a multi-step processor as four parallel vectors plus a centering flag,
 * serialized with MessagePack under property names. Validate requires all four vectors to have the
 * same length. The two Equals overloads compare configs using a tolerance on vector values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.Statistics;
using MessagePack;
using Newtonsoft.Json;
using DataScience_DotNet.Resources;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Processors.Filtering;
using DataScience_DotNet.Processors.Scaling;
using DataScience_DotNet.Processors.Spectral.Outliers;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Processors.Spectral;
using MathNet.Numerics.LinearAlgebra.Double;
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.ScorerSpecific.USC_P0_PLA_CRP_0
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class MultipleStepProcessorConfig : ProcessorConfig
    {
        public Vector<double>? Windows { get;    init; }
        public Vector<double>? Polys { get;     init; }
        public Vector<double>? Derivs { get;    init; }
        public Vector<double>? CWLS { get;    init; }

        public bool Center { get;     init; }

        public override void Validate()
        {
            List<int> lst = new List<int>();
            lst.Add(Windows.Size());
            lst.Add(Polys.Size());
            lst.Add(Derivs.Size());
            lst.Add(CWLS.Size());
            // Distinct collapses equal lengths, so exactly one value remains only when every
            // length matches; sizes 5, 5, 5, 4 leave two values and throw.
            var isValid = lst.Distinct().Count() == 1;
            if (isValid != true)
            {
                throw new ArgumentException(" all the config varaible must have the same size");
            }
        }

        public bool Equals(MultipleStepProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }
            // Vectors are compared element-wise with the AllClose tolerance, while Center must
            // match exactly; all five checks must pass.
            return Windows.AllClose(other.Windows) && Polys.AllClose(other.Polys) && Derivs.AllClose(other.Derivs)
                && CWLS.AllClose(other.CWLS) && Center == other.Center;

        }

        /// <summary>
        /// Null and any other ProcessorConfig subtype count as unequal; a
        /// MultipleStepProcessorConfig is passed to the typed overload above.
        /// </summary>
        public override bool Equals(ProcessorConfig? other)
        {
            if (other == null)
            {
                return false;
            }
            else if (other is MultipleStepProcessorConfig cother)
            {
                return Equals(cother);
            }
            return false;
        }
    }
}
