namespace NIRS_brineLix_App.Repositories.DisplayTemplate
{
    public interface IRemoteDisplayTemplateRepository : IDisplayTemplateRepository
    {
    }
}
