/*
 * Keeps calibration reference identifiers per user, both a global one and ones specific to a known
 * spectrometer, and raises a separate change event for each kind. The getters return the
 * identifier synchronously as a string. The two CheckAndStore methods are asynchronous and report
 * their outcome as a bool. Only the spectrometer-specific variant and the general getter need a
 * KnownSpectrometer.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.UX.Events.CalibrationReference;

namespace NIRS_brineLix_App.UX.Helpers.CalibrationReference
{
    public interface ICalibrationReferenceHelper
    {
        event EventHandler<GlobalCalibrationReferenceChangedEventArgs> GlobalCalibrationReferenceChanged;

        event EventHandler<SpectrometerSpecificCalibrationReferenceChangedEventArgs> SpectrometerSpecificCalibrationReferenceChanged;

        string GetCalibrationReferenceIdentifierForUser(KnownSpectrometer knownSpectrometer);

        string GetGlobalCalibrationReferenceIdentifierForUser();

        string GetSpectrometerSpecificCalibrationReferenceIdentifierForUser(KnownSpectrometer knownSpectrometer);

        Task<bool> CheckAndStoreGlobalCalibrationReferenceIdentifierForUser(string identifier);

        Task<bool> CheckAndStoreSpectrometerSpecificCalibrationReferenceIdentifierForUser(string identifier, KnownSpectrometer knownSpectrometer);
    }
}
