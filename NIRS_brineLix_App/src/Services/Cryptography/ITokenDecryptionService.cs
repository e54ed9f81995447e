/*
 * Decrypts user and hardware tokens asynchronously. Both overloads take the backend region, and
 * the type of token passed in selects the overload and therefore the result type.
 */
using System.Security.Cryptography;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.User;

namespace NIRS_brineLix_App.Services.Cryptography {

    public interface ITokenDecryptionService {
        Task<UserToken> Decrypt(CtsUserToken ctsUserToken, BackendRegion backendRegion);
        Task<HardwareToken> Decrypt(CtsHardwareToken ctsHardwareToken, BackendRegion backendRegion);
    }

}
