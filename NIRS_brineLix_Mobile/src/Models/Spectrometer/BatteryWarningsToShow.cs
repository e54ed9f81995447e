/*
 * Selects which battery warnings are shown: none, critical ones only, or all of them.
 */
namespace NIRS_brineLix_Mobile.Models.Spectrometer
{
    public enum BatteryWarningsToShow
    {
        None = 0,
        CriticalOnly = 1,
        All = 2,
    }
}
