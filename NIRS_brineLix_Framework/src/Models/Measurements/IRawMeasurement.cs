namespace NIRS_brineLix_Framework.Models.Measurements
{
    /// <summary>
    /// Marker for one decoded measurement record of a device schema (the MeasurementData* types).
    /// </summary>
    public interface IRawMeasurement
    {
    }
}
