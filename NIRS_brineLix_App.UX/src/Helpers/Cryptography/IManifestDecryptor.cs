/*
 * Decrypts a CtsScorerManifest into a ScorerManifest, taking the backend region as a second input.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Scorer;

namespace NIRS_brineLix_App.UX.Helpers.Cryptography
{
    public interface IManifestDecryptor
    {
        Task<ScorerManifest> Decrypt(CtsScorerManifest ctsScorerManifest, BackendRegion backendRegion);
    }
}
