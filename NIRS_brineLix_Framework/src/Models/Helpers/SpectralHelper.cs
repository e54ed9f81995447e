/*
 * Extension helpers for spectra: a base-10 logarithm clamped at small inputs, and axis-label
 * strings for the spectral domain and data type enums. Enum values without a case throw
 * ArgumentOutOfRangeException.
 */
using System;

namespace NIRS_brineLix_Framework.Models.Helpers
{
    public static class SpectralHelper
    {
        /// <summary>
        /// The two constants agree, because log10(0.00001) is -5, so both branches give -5 at the
        /// threshold. An input of 0 or -3 gives -5 instead of negative infinity or NaN, while NaN
        /// fails the comparison, reaches Math.Log10 and returns NaN.
        /// </summary>
        public const double MinThreshold2AvoidInf = 0.00001;
        public const double LogOfMinThreshold2AvoidInf = -5d;

        public static double SaveLog10(this double value)
        {
            return value < MinThreshold2AvoidInf ? LogOfMinThreshold2AvoidInf : Math.Log10(value);
        }

        /// <summary>
        /// Float variant: the value is widened to double for the comparison and Log10, then
        /// narrowed back.
        /// </summary>
        public static float SaveLog10(this float value)
        {
            return value < MinThreshold2AvoidInf ? (float) LogOfMinThreshold2AvoidInf : (float) Math.Log10(value);
        }

        public static string GetLabel(this SpectralDomain type)
        {
            switch (type)
            {
                case SpectralDomain.Wavelength:
                    return "Wavelength [nm]";
                case SpectralDomain.Wavenumber:
                    return "Wavenumber [cm^-1]";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }

        public static string GetLabel(this SpectralDataType type)
        {
            switch (type)
            {
                case SpectralDataType.Reflectance:
                    return "-log(R)";
                case SpectralDataType.ReflectedAmplitude:
                    return "R";
                case SpectralDataType.TransmittedAmplitude:
                    return "T";
                case SpectralDataType.Transmittance:
                    return "-log(T)";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }
    }
}
