/*
 * Evaluates a NIRS bundle asynchronously and returns a bundle as the result.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Bundle;

namespace NIRS_brineLix_App.Services.Bundle {

    public interface IBundleService {
        Task<NirsBundle> EvaluateBundle(NirsBundle bundle);
    }

}
