/*
 * Keeps the list of known spectrometers and which one is the default. Checks and updates are
 * synchronous, while deleting is asynchronous.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;

namespace NIRS_brineLix_App.UX.Helpers.Spectrometer
{
    public interface IKnownSpectrometerManager
    {
        /// <summary>
        /// The default is stored as a hardware identifier string, not as a spectrometer object.
        /// </summary>
        string HardwareIdentifierOfDefaultSpectrometer { get; set; }

        bool IsDefaultSpectrometer(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer);

        bool IsKnownSpectrometer(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer);

        KnownSpectrometer GetDefaultSpectrometer();

        List<KnownSpectrometer> GetKnownSpectrometers();

        void UpdateKnownSpectrometers(KnownSpectrometer knownSpectrometer);

        Task DeleteKnownSpectrometer(KnownSpectrometer knownSpectrometer);
    }
}
