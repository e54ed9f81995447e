using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Calibration {
public class HealthStatus {

    [JsonConstructor]
    public HealthStatus(bool calibrationFailed, object interpretedHealthStatus) {
        CalibrationFailed = calibrationFailed;
        InterpretedHealthStatus = interpretedHealthStatus;
    }

    /// <summary>
    /// LiteDB builds the object through this constructor and then fills the private-init properties
    /// by their BsonField names.
    /// </summary>
    [BsonCtor]
    private HealthStatus() { }

    [BsonField(nameof(CalibrationFailed))]
    [JsonProperty(nameof(CalibrationFailed))]
    public bool CalibrationFailed { get; private init; }

    [BsonField(nameof(InterpretedHealthStatus))]
    [JsonProperty(nameof(InterpretedHealthStatus))]
    public object InterpretedHealthStatus { get; private init; }
}
}
