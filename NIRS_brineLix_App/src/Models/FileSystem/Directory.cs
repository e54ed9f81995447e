/*
 * Acts as a closed set of two directory kinds, Data and Cache, exposed as static instances because
 * the constructor is private. GetPath resolves the kind to a base path from the file system info.
 * When a user is given, it appends that user's identity as a subfolder.
 */
using System;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.FileSystem;
using IOPath = System.IO.Path;

namespace NIRS_brineLix_App.Models.FileSystem
{
    public class Directory
    {
        public static Directory Data { get; } = new Directory(DirectoryIdentifier.Data);

        public static Directory Cache { get; } = new Directory(DirectoryIdentifier.Cache);

        private readonly DirectoryIdentifier _directoryIdentifier;

        private Directory(DirectoryIdentifier directoryIdentifier)
        {
            _directoryIdentifier = directoryIdentifier;
        }

        public string GetPath(IFileSystemInfo fileSystemInfo, User.User user = null)
        {
            switch (_directoryIdentifier)
            {
                case DirectoryIdentifier.Data:
                    // Combining with an empty string leaves the base path unchanged, so Data with
                    // no user gives just AppDataPath.
                    return IOPath.Combine(fileSystemInfo.AppDataPath, user?.UserIdentity ?? "");
                case DirectoryIdentifier.Cache:
                    return IOPath.Combine(fileSystemInfo.CachePath, user?.UserIdentity ?? "");
                default:
                    throw new InvalidOperationException("_directoryIdentifier is not a valid directory");
            }
        }

        public override string ToString()
        {
            return _directoryIdentifier.ToString();
        }

        private enum DirectoryIdentifier
        {
            Data,
            Cache
        }
    }
}
