namespace NIRS_brineLix_App.Repositories.Metadata
{
    public interface IRemoteCampaignRepository : ICampaignRepository
    {
    }

    public interface IRemoteRawPredefinedMetadataTemplateRepository : IRawPredefinedMetadataTemplateRepository
    {
    }
}
