using NIRS_brineLix_Framework.Models.Helpers;

namespace NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes
{
    /// <summary>
    /// Bit flags; the two values overlap in bit 1, so test against the full mask value.
    /// </summary>
    public enum MesaurementDataBrinelix2Flags : uint 
    { 
        AmplitudeMeasurement = 0b11, // difference measurement
        DarkResistance = 0b110 // resistance (for saturated measouts)
    };
}
