/*
 * Plain data carrier with no logic that groups a device's raw measurements with their encoded
 * strings, the calibration record id, the device configuration identity and a schema id.
 */
using NIRS_brineLix_Framework.Models.Measurements;
using System.Collections.Generic;

namespace NIRS_brineLix_Framework.Models.Bundles
{
    public class RawMeasurementBundle
    {
        public int CalibrationDataId { get; set; }
        public string DeviceId { get; set; }
        public string DeviceConfigIdentity { get; set; }
        public string SchemaId { get; set; }
        public List<IRawMeasurement> RawMeasurementList { get; set; }
        public List<string> EncodedDataList { get; set; }
    }
}
