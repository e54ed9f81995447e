/*
 * Key names used by the Opus reader, numbered 0 to 7 with END last.
 */
namespace NIRS_brineLix_Framework.Services.Measurement.ThirdPartyMeasurementReader.Opus
{
    public enum KeyNamesEnum
    {
        CSF = 0,
        NPT = 1,
        SRN = 2,
        INS = 3,
        Values = 4,
        FXV = 5,
        LXV = 6,
        END = 7
    }
}
