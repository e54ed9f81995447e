/*
 * Unit of a spectrum's x axis: wavelength or wavenumber.
 */
namespace NIRS_brineLix_Framework.Models.Helpers
{
    public enum SpectralDomain
    {
        Wavelength = 0,
        Wavenumber = 1
    }
}
