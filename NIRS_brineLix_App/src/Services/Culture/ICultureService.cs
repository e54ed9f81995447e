/*
 * Exposes a read-only default app culture and a settable current app culture.
 */
using NIRS_brineLix_App.Models.Culture;

namespace NIRS_brineLix_App.Services.Culture {
    public interface ICultureService {
        ReducedCulture DefaultAppCulture { get; }
        ReducedCulture CurrentAppCulture { get; set; }
    }

}
