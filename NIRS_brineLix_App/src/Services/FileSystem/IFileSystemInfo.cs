/*
 * Exposes base paths for app data, public data and cache storage.
 */
namespace NIRS_brineLix_App.Services.FileSystem {

    public interface IFileSystemInfo {
        string AppDataPath { get; }
        string PublicDataPath { get; }
        string CachePath { get; }
    }

}
