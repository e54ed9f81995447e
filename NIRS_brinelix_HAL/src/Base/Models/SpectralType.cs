namespace NIRS_brinelix_HAL.Base.Models
{
    /// <summary>
    /// Type of the spectral which is measured.
    /// </summary>
    public enum SpectralType
    {
        /// <summary>
        /// normal measurement
        /// </summary>
        Measurement = 0,

        /// <summary>
        /// measurement taken in cal dark mode
        /// </summary>
        CalDark = 1,

        /// <summary>
        /// measurement taken in cal ref1 mode
        /// </summary>
        CalRef1 = 2,

        /// <summary>
        /// measurement taken in cal ref2 mode
        /// </summary>
        CalRef2 = 3,
    }
}
