/*
 * Keeps per-user spectrometer records: the hardware identifier of the default spectrometer, and a
 * list of known spectrometers that can be checked, added or updated, and deleted. Every member
 * takes the user it applies to.
 */
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.User;

using System.Collections.Generic;

namespace NIRS_brineLix_App.Repositories.Spectrometer
{
    public interface ISpectrometerRepository
    {
        string GetHardwareIdentifierOfDefaultSpectrometer(Models.User.User user);

        void SetHardwareIdentifierOfDefaultSpectromter(string identifier, Models.User.User user);

        bool IsKnownSpectrometer(Models.Spectrometer.Spectrometer spectrometer, Models.User.User user);

        List<KnownSpectrometer> GetKnownSpectrometers(Models.User.User user);

        void AddOrUpdateKnownSpectrometer(KnownSpectrometer knownSpectrometer, Models.User.User user);

        void DeleteKnownSpectrometer(KnownSpectrometer knownSpectrometer, Models.User.User user);
    }
}
