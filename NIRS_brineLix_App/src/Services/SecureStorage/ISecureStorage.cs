/*
 * Stores and loads string values by key asynchronously, while removal is synchronous.
 */
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Services.SecureStorage {

    public interface ISecureStorage {
        Task Store(string key, string value);
        Task<string> Load(string key);
        void Remove(string key);
    }

}
