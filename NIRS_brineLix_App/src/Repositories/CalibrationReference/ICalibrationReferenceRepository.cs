/*
 * Fetches a calibration reference sample by identifier and keeps reference identifiers per user,
 * either for the user alone or for a known spectrometer and user. Each get, store and delete comes
 * in both forms.
 */
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.User;

using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.CalibrationReference
{
    public interface ICalibrationReferenceRepository
    {
        /// <summary>
        /// Async, unlike the identifier bookkeeping below.
        /// </summary>
        Task<Sample> GetCalibrationReference(string calibrationReferenceIdentifier);

        string GetCalibrationReferenceIdentifier(Models.User.User user);

        string GetCalibrationReferenceIdentifier(KnownSpectrometer knownSpectrometer, Models.User.User user);

        void StoreCalibrationReferenceIdentifier(string identifier, Models.User.User user);

        void StoreCalibrationReferenceIdentifier(string identifier, KnownSpectrometer knownSpectrometer, Models.User.User user);

        void DeleteCalibrationReferenceIdentifier(Models.User.User user);

        void DeleteCalibrationReferenceIdentifier(KnownSpectrometer knownSpectrometer, Models.User.User user);
    }
}
