/*
 * Reads, writes, lists and deletes files located by a Folder and Directory pair, optionally scoped
 * to a user. Most methods take a file name plus that location, and the user parameter defaults to
 * null. Storing bytes or text returns the FilePath that was written, which DeleteFile later
 * accepts.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using NIRS_brineLix_App.Models.FileSystem;
using NIRS_brineLix_App.Models.User;

namespace NIRS_brineLix_App.Services.FileSystem {
    public interface IFileSystemService {
        bool ExistsFolder(Folder folder, Directory directory, Models.User.User? user = default);

        List<FilePath> GetFilePaths(Folder folder, Directory directory, Models.User.User? user = default);

        /// <summary>
        /// Follows the try-pattern, so filePath may be null only when the method returns false.
        /// </summary>
        bool ExistsFile(string fileName, Folder folder, Directory directory, [MaybeNullWhen(false)] out FilePath filePath, Models.User.User? user = default);

        /// <summary>
        /// Unlike the store methods, BuildFilePath returns a plain string rather than a FilePath.
        /// </summary>
        string BuildFilePath(string fileName, Folder folder, Directory directory, Models.User.User? user = default);

        FilePath StoreBytes(string fileName, Folder folder, Directory directory, byte[] bytes, Models.User.User? user = default);

        FilePath StoreText(string fileName, Folder folder, Directory directory, string text, Models.User.User? user = default);

        byte[] LoadBytes(string fileName, Folder folder, Directory directory, Models.User.User? user = default);

        string LoadText(string fileName, Folder folder, Directory directory, Models.User.User? user = default);

        void DeleteFile(FilePath filePath);
    }
}
