/*
 * Holds a measurement only as its raw byte array; nothing here parses those bytes.
 */
using NIRS_brineLix_Framework.Models.Quantities;

namespace NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes
{
    public class MeasurementDataOpus : IRawMeasurement
    {
        public byte[] ByteArray { get; set; }

        public MeasurementDataOpus()
        {

        }
    }
}
