namespace NIRS_brineLix_App.Services.Bundle
{
    public interface IRemoteMeasurementBundleService : IBundleService
    {
    }

    public interface IRemoteScoringBundleService : IBundleService
    {
    }
}
