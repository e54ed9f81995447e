using System.Diagnostics.CodeAnalysis;

namespace NIRS_brineLix_App.Models.Bundle {
public class SyncBundle : ILocalId {

    public SyncBundle(NirsBundle bundle, bool excludeFromSync) {
        Preconditions.ThrowIfNull(bundle, nameof(bundle));
        // Sometimes, we need to create a sync bundle from an already existing bundle:
        //    1. Here, with a NirsBundle with an existing LocalId, and
        //    2. In the property LocalId.init, when the LocalId is set after the object was initialized (potentially with a LocalId assigned to it)
        if (bundle.LocalId > 0) {
            _localId = bundle.LocalId;
        }
        Bundle = bundle;
        ExcludeFromSync = excludeFromSync;
    }

    private int _localId;
    public int LocalId {
        // We specifically need to access its own field here so that Bundle.LocalId is assigned too
        get => _localId;
        // Writes Bundle.LocalId as well. The constructor sets Bundle before any object initializer
        // runs, so Bundle is never null here.
        init => _localId = Bundle.LocalId = value;
    }

    public NirsBundle Bundle { get; }

    public bool ExcludeFromSync { get; private set; }

    internal void IncludeInSync() => ExcludeFromSync = false;

    public static implicit operator NirsBundle(SyncBundle syncBundle) => syncBundle.Bundle;

    /// <summary>
    /// The LocalId goes through the init accessor to both objects. The result is never excluded
    /// from sync.
    /// </summary>
    public static explicit operator SyncBundle(NirsBundle nirsBundle) => new SyncBundle(nirsBundle, false) { LocalId = nirsBundle.LocalId };
}
}
