/*
 * Reads, writes, checks and deletes files under app-defined locations. Every path is built the
 * same way: the base path of a Directory for the optional user, then the folder name, then the
 * file name for files. Null arguments raise ArgumentNullException before any I/O. Any failure
 * while building a path or doing I/O inside the try blocks is rethrown as FileException wrapping
 * the original. The store methods create the folder first, so callers need not check for it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using NIRS_brineLix_App.Exceptions.File;
using NIRS_brineLix_App.Models.FileSystem;
using NIRS_brineLix_App.Models.User;
using Directory = NIRS_brineLix_App.Models.FileSystem.Directory;

namespace NIRS_brineLix_App.Services.FileSystem
{
    using User = NIRS_brineLix_App.Models.User.User;
    public class FileSystemService : IFileSystemService
    {
        /// <summary>
        /// Passed to Directory.GetPath and into each FilePath created, so path building and path
        /// objects share it.
        /// </summary>
        private readonly IFileSystemInfo _fileSystemInfo;

        public FileSystemService(IFileSystemInfo fileSystemInfo)
        {
            Preconditions.ThrowIfNull(fileSystemInfo, nameof(fileSystemInfo));

            _fileSystemInfo = fileSystemInfo;
        }

        /// <summary>
        /// Checks the folder on the specified location.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FileException"></exception>
        public bool ExistsFolder(Folder folder, Directory directory, User user = null)
        {
            // These checks run before the try block, so ArgumentNullException reaches the caller
            // unwrapped.
            Preconditions.ThrowIfNull(folder, nameof(folder));
            Preconditions.ThrowIfNull(directory, nameof(directory));

            try
            {
                // Directory.Exists returns false instead of throwing for missing or inaccessible
                // paths, so the catch mostly covers failures while building the path.
                return System.IO.Directory.Exists(BuildFolderPath(folder, directory, user));
            }
            catch (Exception ex)
            {
                throw new FileException(ex);
            }
        }

        private string BuildFolderPath(Folder folder, Directory directory, User user)
        {
            // Path.Combine inserts a separator only when needed, and a rooted folder name would
            // replace the base path entirely.
            return Path.Combine(directory.GetPath(_fileSystemInfo, user), folder.Name);
        }

        /// <summary>
        /// Gets the files on the specified location of the folder.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FileException"></exception>
        public List<FilePath> GetFilePaths(Folder folder, Directory directory, User user = null)
        {
            Preconditions.ThrowIfNull(folder, nameof(folder));
            Preconditions.ThrowIfNull(directory, nameof(directory));

            try
            {
                // Lists only files directly inside the folder, not in subfolders, as full paths. A
                // missing folder throws DirectoryNotFoundException, which becomes FileException.
                return System.IO.Directory
                    .GetFiles(BuildFolderPath(folder, directory, user))
                    .Select(file => new FilePath(_fileSystemInfo, file))
                    .ToList();
            }
            catch (Exception ex)
            {
                throw new FileException(ex);
            }
        }

        /// <summary>
        /// Checks if a file with the given name at the specified location exists. If positive the filepath of the file is given.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FileException"></exception>
        public bool ExistsFile(string fileName, Folder folder, Directory directory, [MaybeNullWhen(false)] out FilePath filePath, User user = null)
        {
            // fileName is only checked for null. An empty name makes the combined path point at
            // the folder itself, so File.Exists returns false.
            Preconditions.ThrowIfNull(fileName, nameof(fileName));
            Preconditions.ThrowIfNull(folder, nameof(folder));
            Preconditions.ThrowIfNull(directory, nameof(directory));

            try
            {
                var filePathString = BuildFilePath(fileName, folder, directory, user);
                var fileExists = File.Exists(filePathString);
                // When the result is false, filePath is set to null, as the MaybeNullWhen
                // attribute declares to the compiler.
                filePath = fileExists ? new FilePath(_fileSystemInfo, filePathString) : null;

                return fileExists;
            }
            catch (Exception ex)
            {
                throw new FileException(ex);
            }
        }

        /// <summary>
        /// Builds the file path at the specified folder location.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FileException"></exception>
        public string BuildFilePath(string fileName, Folder folder, Directory directory, User user = null)
        {
            Preconditions.ThrowIfNull(fileName, nameof(fileName));
            Preconditions.ThrowIfNull(folder, nameof(folder));
            Preconditions.ThrowIfNull(directory, nameof(directory));

            // There is no try block here, so a failure in the directory path lookup escapes
            // unwrapped when this is called directly, while callers inside this class wrap it.
            // Nothing checks that the file or folder exists.
            return Path.Combine(BuildFolderPath(folder, directory, user), fileName);
        }

        /// <summary>
        /// Stores byte array to specified path on set location.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FileException"></exception>
        /// <returns> FilePath to the written file </returns>
        public FilePath StoreBytes(string fileName, Folder folder, Directory directory, byte[] bytes, User user = null)
        {
            Preconditions.ThrowIfNull(fileName, nameof(fileName));
            Preconditions.ThrowIfNull(folder, nameof(folder));
            Preconditions.ThrowIfNull(directory, nameof(directory));
            // A zero-length array is allowed and produces an empty file.
            Preconditions.ThrowIfNull(bytes, nameof(bytes));

            try
            {
                // CreateDirectory creates every missing level and does nothing if the folder
                // exists, so a missing folder never stops the write.
                CreateFolder(folder, directory, user);

                var pathString = BuildFilePath(fileName, folder, directory, user);
                // An existing file with the same name is overwritten, not appended to.
                File.WriteAllBytes(pathString, bytes);

                return new FilePath(_fileSystemInfo, pathString);
            }
            catch (Exception e)
            {
                throw new FileException(e);
            }
        }

        /// <summary>
        /// Stores text to specified path on set location.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FileException"></exception>
        /// <returns> FilePath to the written file </returns>
        public FilePath StoreText(string fileName, Folder folder, Directory directory, string text, User user = null)
        {
            Preconditions.ThrowIfNull(fileName, nameof(fileName));
            Preconditions.ThrowIfNull(folder, nameof(folder));
            Preconditions.ThrowIfNull(directory, nameof(directory));
            Preconditions.ThrowIfNull(text, nameof(text));

            try
            {
                CreateFolder(folder, directory, user);

                var pathString = BuildFilePath(fileName, folder, directory, user);
                // WriteAllText writes UTF-8 without a byte order mark and overwrites any existing
                // file.
                File.WriteAllText(pathString, text);

                return new FilePath(_fileSystemInfo, pathString);
            }
            catch (Exception e)
            {
                throw new FileException(e);
            }
        }

        private void CreateFolder(Folder folder, Directory directory, User user)
        {
            // This call is not wrapped itself, because it runs only inside the try blocks of the
            // store methods.
            System.IO.Directory.CreateDirectory(BuildFolderPath(folder, directory, user));
        }

        /// <summary>
        /// Loads bytes from file, by specified name, on set location.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FileException"></exception>
        public byte[] LoadBytes(string fileName, Folder folder, Directory directory, User user = null)
        {
            Preconditions.ThrowIfNull(fileName, nameof(fileName));
            Preconditions.ThrowIfNull(folder, nameof(folder));
            Preconditions.ThrowIfNull(directory, nameof(directory));

            try
            {
                // Reads the whole file into memory, and a missing file throws
                // FileNotFoundException, which surfaces as FileException.
                return File.ReadAllBytes(BuildFilePath(fileName, folder, directory, user));
            }
            catch (Exception ex)
            {
                throw new FileException(ex);
            }
        }

        /// <summary>
        /// Loads text from file, by specified name, on set location.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FileException"></exception>
        public string LoadText(string fileName, Folder folder, Directory directory, User user = null)
        {
            Preconditions.ThrowIfNull(fileName, nameof(fileName));
            Preconditions.ThrowIfNull(folder, nameof(folder));
            Preconditions.ThrowIfNull(directory, nameof(directory));

            try
            {
                // The encoding is detected from a byte order mark and defaults to UTF-8, which
                // matches what StoreText writes.
                return File.ReadAllText(BuildFilePath(fileName, folder, directory, user));
            }
            catch (Exception ex)
            {
                throw new FileException(ex);
            }
        }

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="FileException"></exception>
        public void DeleteFile(FilePath filePath)
        {
            Preconditions.ThrowIfNull(filePath, nameof(filePath));

            try
            {
                // The path string comes from FilePath.ToString(). File.Delete does not throw when
                // the file is already gone, so deleting twice is harmless.
                File.Delete(filePath.ToString());
            }
            catch (Exception ex)
            {
                throw new FileException(ex);
            }
        }
    }
}
