/*
 * Lists supported cultures and sets the preferred one asynchronously; type names are qualified
 * because Culture is also a namespace.
 */
using NIRS_brineLix_App.Models.Culture;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.Culture
{
    public interface ICultureRepository
    {
        Task<List<NIRS_brineLix_App.Models.Culture.Culture>> GetSupportedCultures();

        Task SetPreferredCulture(NIRS_brineLix_App.Models.Culture.Culture culture);
    }
}
