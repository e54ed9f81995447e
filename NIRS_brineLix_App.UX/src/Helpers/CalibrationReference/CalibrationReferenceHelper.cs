/*
 * Reads and stores the current user's calibration reference identifier, either globally or for one
 * spectrometer. A lookup prefers the spectrometer-specific identifier and falls back to the global
 * one. To store an identifier, the code first fetches its calibration reference from the
 * repository and stores the identifier only if that fetch succeeds; a blank identifier deletes the
 * stored one instead. A successful change raises the matching changed event and returns true,
 * while a failure shows a dialog and returns false.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Repositories.CalibrationReference;
using NIRS_brineLix_App.UX.Events.CalibrationReference;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.User;

namespace NIRS_brineLix_App.UX.Helpers.CalibrationReference
{
    public class CalibrationReferenceHelper : ICalibrationReferenceHelper
    {
        private readonly ICalibrationReferenceRepository _calibrationReferenceRepository;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly IUserManager _userManager;

        public CalibrationReferenceHelper(ICalibrationReferenceRepository calibrationReferenceRepository,
                                          IExceptionHelper exceptionHelper,
                                          IUserManager userManager)
        {
            _calibrationReferenceRepository = calibrationReferenceRepository;
            _exceptionHelper = exceptionHelper;
            _userManager = userManager;
        }


        public event EventHandler<GlobalCalibrationReferenceChangedEventArgs> GlobalCalibrationReferenceChanged;

        public event EventHandler<SpectrometerSpecificCalibrationReferenceChangedEventArgs> SpectrometerSpecificCalibrationReferenceChanged;


        public string GetCalibrationReferenceIdentifierForUser(KnownSpectrometer knownSpectrometer)
        {
            // Example: with no identifier stored for this spectrometer but a global one stored,
            // the global identifier is returned.
            return GetSpectrometerSpecificCalibrationReferenceIdentifierForUser(knownSpectrometer) ??
                GetGlobalCalibrationReferenceIdentifierForUser();
        }

        public string GetGlobalCalibrationReferenceIdentifierForUser()
        {
            // Unlike the spectrometer-specific lookup, exceptions here are not caught and reach
            // the caller.
            return _calibrationReferenceRepository.GetCalibrationReferenceIdentifier(_userManager.CurrentUser);
        }

        public string GetSpectrometerSpecificCalibrationReferenceIdentifierForUser(KnownSpectrometer knownSpectrometer)
        {
            try
            {
                return _calibrationReferenceRepository.GetCalibrationReferenceIdentifier(knownSpectrometer, _userManager.CurrentUser);
            }
            catch (System.Exception ex)
            {
                _exceptionHelper.LogExceptionAndShowDialog(ex, /*memberName*/ nameof(GetSpectrometerSpecificCalibrationReferenceIdentifierForUser));
                // A failed lookup is treated like a missing entry, so
                // GetCalibrationReferenceIdentifierForUser falls back to the global identifier.
                return null;
            }
        }


        public async Task<bool> CheckAndStoreGlobalCalibrationReferenceIdentifierForUser(string identifier)
        {
            try
            {
                // Null, empty or whitespace-only input clears the stored identifier instead of
                // storing it.
                if (string.IsNullOrWhiteSpace(identifier))
                {
                    _calibrationReferenceRepository.DeleteCalibrationReferenceIdentifier(_userManager.CurrentUser);
                }
                else
                {
                    // The fetched reference is discarded; the call only checks that the identifier
                    // resolves. If it throws, storing and the event are both skipped.
                    await _calibrationReferenceRepository.GetCalibrationReference(identifier);
                    _calibrationReferenceRepository.StoreCalibrationReferenceIdentifier(identifier, _userManager.CurrentUser);
                }

                // The event carries the raw input, which is null or blank after a delete.
                GlobalCalibrationReferenceChanged?.Invoke(this, new GlobalCalibrationReferenceChangedEventArgs(identifier));

                return true;
            }
            catch (System.Exception ex)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(ex, /*memberName*/ nameof(CheckAndStoreGlobalCalibrationReferenceIdentifierForUser));
                return false;
            }
        }

        /// <summary>
        /// Works like the global variant, except that the stored identifier is also keyed by the
        /// given spectrometer.
        /// </summary>
        public async Task<bool> CheckAndStoreSpectrometerSpecificCalibrationReferenceIdentifierForUser(string identifier, KnownSpectrometer knownSpectrometer)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(identifier))
                {
                    _calibrationReferenceRepository.DeleteCalibrationReferenceIdentifier(knownSpectrometer, _userManager.CurrentUser);
                }
                else
                {
                    await _calibrationReferenceRepository.GetCalibrationReference(identifier);
                    _calibrationReferenceRepository.StoreCalibrationReferenceIdentifier(identifier, knownSpectrometer, _userManager.CurrentUser);
                }

                // As with the global event, listeners get the raw input together with the
                // spectrometer it applies to.
                SpectrometerSpecificCalibrationReferenceChanged?.Invoke(this, new SpectrometerSpecificCalibrationReferenceChangedEventArgs(identifier, knownSpectrometer));

                return true;
            }
            catch (System.Exception ex)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(ex, /*memberName*/ nameof(CheckAndStoreSpectrometerSpecificCalibrationReferenceIdentifierForUser));
                return false;
            }
        }
    }
}
