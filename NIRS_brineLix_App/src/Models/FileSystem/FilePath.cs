/*
 * Holds a file path as a FileInfo and answers whether the file sits in a given folder under a
 * given directory. The directory's location comes from the injected file-system service and an
 * optional user. Equality and hashing use the full path ignoring case, while the location check
 * compares paths exactly.
 */
using System;
using System.IO;
using NIRS_brineLix_App.Extensions;

namespace NIRS_brineLix_App.Models.FileSystem
{
    public class FilePath : IEquatable<FilePath>
    {
        private readonly NIRS_brineLix_App.Services.FileSystem.IFileSystemInfo _fileSystemInfo;
        private readonly FileInfo _fileInfo;

        public FilePath(NIRS_brineLix_App.Services.FileSystem.IFileSystemInfo fileSystemInfo, string path)
        {
            Preconditions.ThrowIfNull(fileSystemInfo, nameof(fileSystemInfo));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(path, nameof(path));

            _fileSystemInfo = fileSystemInfo;
            // FileInfo resolves a relative path to a full one here, so FullName reflects the
            // working directory at construction time.
            _fileInfo = new FileInfo(path);
        }


        public bool IsLocatedIn(Folder folder, NIRS_brineLix_App.Models.FileSystem.Directory directory, User.User? user = null)
        {
            Preconditions.ThrowIfNull(folder, nameof(folder));
            Preconditions.ThrowIfNull(directory, nameof(directory));

            // Example: for Folder.None, whose name is empty, Path.Combine returns the directory
            // path unchanged, so the file must lie directly in that directory.
            var requestedDirectoryPath = Path.Combine(directory.GetPath(_fileSystemInfo, user), folder.Name);
            var actualDirectoryPath = _fileInfo.Directory?.FullName;

            // Ordinal string comparison, so unlike Equals the case must match exactly; a path with
            // no parent directory yields null and never matches.
            return requestedDirectoryPath == actualDirectoryPath;
        }

        #region Equality members

        public bool Equals(FilePath? other)
        {
            return
                other is not null &&
                _fileInfo.FullName.EqualsOrdinalIgnoreCase(other._fileInfo.FullName);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as FilePath);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(_fileInfo.FullName);
        }

        public override string ToString()
        {
            return _fileInfo.FullName;
        }

        public static bool operator ==(FilePath? filePath1, FilePath? filePath2)
        {
            return Equals(filePath1, filePath2);
        }

        public static bool operator !=(FilePath? filePath1, FilePath? filePath2)
        {
            return !Equals(filePath1, filePath2);
        }

        #endregion


    }
}
