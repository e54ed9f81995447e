/*
 * Scopes every spectrometer lookup and change to the user by passing the user manager's current
 * user into the spectrometer and calibration-reference repositories. The default spectrometer is
 * kept here as a hardware identifier and resolved by matching that identifier against the list of
 * known spectrometers. Deleting a known spectrometer removes it first and then its
 * calibration-reference identifier. Errors there and in the known-spectrometer check are logged
 * instead of thrown, while the other members let repository exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Repositories.CalibrationReference;
using NIRS_brineLix_App.Repositories.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.User;

namespace NIRS_brineLix_App.UX.Helpers.Spectrometer
{
    public class KnownSpectrometerManager : IKnownSpectrometerManager
    {
        private readonly ICalibrationReferenceRepository _calibrationReferenceRepository;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly ISpectrometerRepository _spectrometerRepository;
        private readonly IUserManager _userManager;

        public KnownSpectrometerManager(ICalibrationReferenceRepository calibrationReferenceRepository,
            IExceptionHelper exceptionHelper, ISpectrometerRepository spectrometerRepository,
            IUserManager userManager)
        {
            _calibrationReferenceRepository = calibrationReferenceRepository;
            _exceptionHelper = exceptionHelper;
            _spectrometerRepository = spectrometerRepository;
            _userManager = userManager;
        }

        public string HardwareIdentifierOfDefaultSpectrometer
        {
            get =>
                _spectrometerRepository.GetHardwareIdentifierOfDefaultSpectrometer(_userManager.CurrentUser);
            set =>
                _spectrometerRepository.SetHardwareIdentifierOfDefaultSpectromter(value,
                    _userManager.CurrentUser);
        }

        /// <summary>
        /// Compares hardware identifiers with ordinal string equality; each call reads the stored
        /// default identifier from the repository again through the property getter.
        /// </summary>
        public bool IsDefaultSpectrometer(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer) =>
            spectrometer.HardwareInfo.HardwareIdentifier == HardwareIdentifierOfDefaultSpectrometer;

        public bool IsKnownSpectrometer(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer)
        {
            try
            {
                return _spectrometerRepository.IsKnownSpectrometer(spectrometer, _userManager.CurrentUser);
            }
            catch (System.Exception exception)
            {
                _exceptionHelper.LogException(exception, nameof(IsKnownSpectrometer));

                // Treats any lookup failure as unknown, so callers carry on as if the spectrometer
                // had never been seen.
                return false;
            }
        }
        
        public KnownSpectrometer GetDefaultSpectrometer()
        {
            // Null, empty or whitespace identifiers mean no default is stored, so the list is not
            // scanned; a stored identifier that matches no known spectrometer also gives null.
            if (string.IsNullOrWhiteSpace(HardwareIdentifierOfDefaultSpectrometer)) return null;

            return GetKnownSpectrometers().FirstOrDefault(spectrometer => IsDefaultSpectrometer(spectrometer));
        }

        public List<KnownSpectrometer> GetKnownSpectrometers() =>
            _spectrometerRepository.GetKnownSpectrometers(_userManager.CurrentUser);

        public void UpdateKnownSpectrometers(KnownSpectrometer knownSpectrometer) =>
            _spectrometerRepository.AddOrUpdateKnownSpectrometer(knownSpectrometer,
                _userManager.CurrentUser);

        public async Task DeleteKnownSpectrometer(KnownSpectrometer knownSpectrometer)
        {
            try
            {
                _spectrometerRepository.DeleteKnownSpectrometer(knownSpectrometer, _userManager.CurrentUser);
                // Runs only after the spectrometer deletion succeeded; if that first call throws,
                // the calibration reference stays.
                _calibrationReferenceRepository.DeleteCalibrationReferenceIdentifier(knownSpectrometer,
                    _userManager.CurrentUser);
            }
            catch (System.Exception e)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(e, nameof(DeleteKnownSpectrometer));
            }
        }
    }
}
