/*
 * Stores use case pictures per user on the file system and reports their file paths.
 */
using NIRS_brineLix_App.Models.FileSystem;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Models.User;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace NIRS_brineLix_App.Repositories.UseCase
{
    public interface ILocalUseCasePictureRepository
    {
        List<FilePath> GetUseCasePicturePaths(Models.User.User user);

        /// <summary>
        /// When this returns false the out path may be null, as MaybeNullWhen declares.
        /// </summary>
        bool IsUseCasePictureStored(Models.UseCase.UseCase useCase, [MaybeNullWhen(returnValue: false)] out FilePath filePath, Models.User.User user);

        FilePath StoreUseCasePicture(UseCasePicture picture, Models.User.User user);

        void DeleteUseCasePictures(IEnumerable<FilePath> paths, Models.User.User user);
    }
}
