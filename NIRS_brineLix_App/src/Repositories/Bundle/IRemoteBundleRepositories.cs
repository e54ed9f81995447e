namespace NIRS_brineLix_App.Repositories.Bundle
{
    public interface IRemoteMeasurementBundleRepository : IBundleRepository, IRemoteBundleDeletion
    {
    }

    public interface IRemoteScoringBundleRepository : IBundleRepository
    {
    }
}
