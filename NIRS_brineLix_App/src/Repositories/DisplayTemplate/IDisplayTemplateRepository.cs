/*
 * Fetches raw display templates remotely and keeps a local list of them. The local list can be
 * stored into, read, replaced wholesale or cleared.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.DisplayTemplate
{
    public interface IDisplayTemplateRepository
    {
        Task<List<RawDisplayTemplate>> GetRawDisplayTemplates();
    }

    public interface ILocalRawDisplayTemplateRepository
    {
        void StoreList(List<RawDisplayTemplate> listRawDisplayTemplates);

        List<RawDisplayTemplate> Read();

        void ReplaceList(List<RawDisplayTemplate> listRawDisplayTemplates);

        void RemoveAll();
    }
}
