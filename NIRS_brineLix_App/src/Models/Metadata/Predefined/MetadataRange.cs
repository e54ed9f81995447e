/*
 * Describes an inclusive numeric interval whose bounds may each be missing, meaning no limit on
 * that side. The constructor rejects a minimum above the maximum, and IsInRange tests a value
 * against whichever bounds exist.
 */
using System;
using NIRS_brineLix_App.Exceptions.Metadata;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    public class MetadataRange : IEquatable<MetadataRange>
    {
        public MetadataRange(double? minimum, double? maximum)
        {
            // Equal bounds pass, giving a one-point range; a missing bound skips the check.
            if (minimum != null  && maximum != null && minimum.Value > maximum.Value)
            {
                throw new PredefinedMetadataCreationException(ErrorIdentifier.APP7121_PredefinedMetadata_RangeMetadata_InvalidRange);
            }

            Minimum = minimum;
            Maximum = maximum;
        }

        public double? Minimum { get; }
        public double? Maximum { get; }

        /// <summary>
        /// Both ends are inclusive: for the range 0 to 10, 10 passes while 10.5 and -1 fail; with
        /// only a maximum of 5, any value up to 5 passes.
        /// </summary>
        public bool IsInRange(double value)
        {
            if (Minimum != null)
            {
                if (value < Minimum.Value)
                {
                    return false;
                }
            }

            if (Maximum != null)
            {
                if (value > Maximum.Value)
                {
                    return false;
                }
            }

            return true;
        }

        public bool Equals(MetadataRange other)
        {
            return other != null && Minimum == other.Minimum && Maximum == other.Maximum;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MetadataRange);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Minimum, Maximum);
        }
    }
}
