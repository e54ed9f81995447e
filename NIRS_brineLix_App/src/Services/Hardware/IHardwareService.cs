/*
 * Queries a given spectrometer for external hardware info and, given the app identity Guid,
 * fetches its hardware token.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Spectrometer;

namespace NIRS_brineLix_App.Services.Hardware {

    public interface IHardwareService {
        Task<ExternalHardwareInfo> GetExternalHardwareInfo(Models.Spectrometer.Spectrometer spectrometer);
        Task<CtsHardwareToken> GetCtsHardwareToken(Models.Spectrometer.Spectrometer spectrometer, Guid appIdentity);
    }

}
