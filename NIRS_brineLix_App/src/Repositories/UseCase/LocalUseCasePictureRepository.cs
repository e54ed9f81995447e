/*
 * Manages use case pictures cached as files in the user's UseCases folder under the Cache
 * directory, and hands all file access to the file system service. A picture is written under its
 * blob reference and later found through the use case's PictureBlobReference, so the same string
 * acts as the file key. Listing returns an empty result when the folder has not been created yet.
 * Deletion touches only paths that lie inside that cache folder.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using NIRS_brineLix_App.Models.FileSystem;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.FileSystem;
using NIRS_brineLix_App.Models.User;

namespace NIRS_brineLix_App.Repositories.UseCase
{
    using User = NIRS_brineLix_App.Models.User.User;
    public class LocalUseCasePictureRepository : ILocalUseCasePictureRepository
    {
        private readonly IFileSystemService _fileSystemService;

        public LocalUseCasePictureRepository(IFileSystemService fileSystemService)
        {
            Preconditions.ThrowIfNull(fileSystemService, nameof(fileSystemService));

            _fileSystemService = fileSystemService;
        }

        public List<FilePath> GetUseCasePicturePaths(User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));

            // If no picture has been cached yet, the folder may not exist, so an empty list is
            // returned instead of asking for file paths in a missing folder.
            if (!_fileSystemService.ExistsFolder(Folder.UseCases, Directory.Cache, user))
            {
                return new List<FilePath>();
            }

            return _fileSystemService.GetFilePaths(Folder.UseCases, Directory.Cache, user);
        }

        public bool IsUseCasePictureStored(Models.UseCase.UseCase useCase, [MaybeNullWhen(false)] out FilePath filePath, User user)
        {
            Preconditions.ThrowIfNull(useCase, nameof(useCase));
            // The blob reference is the file lookup key, so it must be present. This check is what
            // justifies the null-forgiving operator below.
            Preconditions.ThrowIfPropertyIsNull(useCase.PictureBlobReference, nameof(useCase.PictureBlobReference), nameof(useCase));
            Preconditions.ThrowIfNull(user, nameof(user));

            // filePath is meaningful only when the method returns true; on false it may be null,
            // as the MaybeNullWhen attribute declares.
            return _fileSystemService.ExistsFile(useCase.PictureBlobReference!, Folder.UseCases, Directory.Cache, out filePath, user);
        }

        public FilePath StoreUseCasePicture(UseCasePicture picture, User user)
        {
            Preconditions.ThrowIfNull(picture, nameof(picture));
            Preconditions.ThrowIfNull(user, nameof(user));

            // The file is named by picture.BlobReference, which is the key IsUseCasePictureStored
            // later matches against useCase.PictureBlobReference.
            return _fileSystemService.StoreBytes(picture.BlobReference, Folder.UseCases, Directory.Cache, picture.Data, user);
        }

        public void DeleteUseCasePictures(IEnumerable<FilePath> paths, User user)
        {
            // A null sequence or a null element throws before anything is deleted, so a bad
            // argument never causes a partial deletion.
            Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(paths, nameof(paths));
            Preconditions.ThrowIfNull(user, nameof(user));

            foreach (var path in paths)
            {
                // Paths outside this user's use case cache folder are skipped without error, so
                // callers can pass a mixed list without deleting unrelated files.
                if (path.IsLocatedIn(Folder.UseCases, Directory.Cache, user))
                {
                    _fileSystemService.DeleteFile(path);
                }
            }
        }
    }
}
