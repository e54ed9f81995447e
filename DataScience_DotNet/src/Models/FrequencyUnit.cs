/*
 * Enumerates Wavenumber and Wavelength, with the default values 0 and 1.
 */
namespace DataScience_DotNet.Models
{
    public enum FrequencyUnit
    {
        Wavenumber,
        Wavelength,
    }
}
