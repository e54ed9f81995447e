using LiteDB;
using NIRS_brineLix_App.Models.Metadata;

namespace NIRS_brineLix_App.Models.Bundle {
public class RemoteBundleToDelete : ILocalId {

    /// <summary>
    /// Returns null when the bundle has no measurement, because this record keeps only the
    /// measurement Id.
    /// </summary>
    public static RemoteBundleToDelete? CreateFor(NirsBundle bundle) {
        Preconditions.ThrowIfNull(bundle, nameof(bundle));
        return bundle.NirsMeasurement is not null ? new RemoteBundleToDelete(bundle.NirsMeasurement.Id) : null;
    }

    public RemoteBundleToDelete(int measurementId) {
        MeasurementId = measurementId;
    }

    [BsonCtor]
    private RemoteBundleToDelete() { }

    /// <summary>
    /// Stays at 0 until LiteDB assigns it on insert.
    /// </summary>
    [BsonId]
    public int LocalId { get; private init; }

    [BsonField(nameof(MeasurementId))]
    public int MeasurementId { get; private init; }
}
}
