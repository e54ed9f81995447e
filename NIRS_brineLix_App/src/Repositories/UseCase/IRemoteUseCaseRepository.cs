namespace NIRS_brineLix_App.Repositories.UseCase
{
    public interface IRemoteUseCaseRepository : IUseCaseRepository
    {
    }
}
