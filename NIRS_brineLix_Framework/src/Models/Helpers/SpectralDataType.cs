/*
 * Spectral quantity a series holds: reflectance or transmittance, or the reflected or transmitted
 * amplitude.
 */
namespace NIRS_brineLix_Framework.Models.Helpers
{
    public enum SpectralDataType
    {
        Reflectance = 0,
        Transmittance = 1,
        ReflectedAmplitude = 2,
        TransmittedAmplitude = 3
    }
}
