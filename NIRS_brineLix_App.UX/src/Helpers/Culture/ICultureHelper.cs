/*
 * Lists the supported cultures and sets the current culture to a default, to a reduced culture, or
 * to a full culture that is also stored as preferred. Only that last setter is asynchronous and
 * returns a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Culture;

namespace NIRS_brineLix_App.UX.Helpers.Culture
{
    public interface ICultureHelper
    {
        Task<List<NIRS_brineLix_App.Models.Culture.Culture>> GetSupportedCultures();

        void SetCurrentCultureToDefault();

        void SetCurrentCulture(ReducedCulture culture);

        Task<bool> SetPreferredAndCurrentCulture(NIRS_brineLix_App.Models.Culture.Culture culture);
    }
}
