/*
 * Fetches a raw predefined metadata template by identity remotely, and reads or replaces a local
 * copy by identity synchronously.
 */
using NIRS_brineLix_App.Models.Metadata.Predefined.Raw;

using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.Metadata
{
    public interface IRawPredefinedMetadataTemplateRepository
    {
        Task<RawPredefinedMetadataTemplate> GetRawPredefinedMetadataTemplate(string identity);
    }

    public interface ILocalRawPredefinedMetadataTemplateRepository
    {
        RawPredefinedMetadataTemplate Get(string identity);

        void Replace(RawPredefinedMetadataTemplate rawTemplate);
    }
}
