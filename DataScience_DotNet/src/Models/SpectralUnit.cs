/*
 * Enumerates Absorbance, Reflectance and AU, numbered 0, 1 and 2.
 */
namespace DataScience_DotNet.Models
{
    public enum SpectralUnit
    {
        Absorbance,
        Reflectance,
        AU,
    }
}
