using NIRS_brineLix_App.Models;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Hardware;

namespace NIRS_brineLix_App.Adapter.HAL.Error
{
    /// <summary>
    /// Turns HAL errors and HAL exceptions into the app's HardwareError model.
    /// </summary>
    interface IErrorHandler
    {
        /// <summary>
        /// Extracts Error which occured in the HAL_App in a HardwareError model.
        /// </summary>
        HardwareError ExtractHardwareError(NIRS_brinelix_HAL.Base.Models.Errors.HalError error);

        /// <summary>
        /// Extracts exceptions from the HAL_App.
        /// </summary>
        HardwareError ExtractHardwareError(NIRS_brinelix_HAL.Base.HalException ex);

        /// <summary>
        /// Reests the error handler.
        /// </summary>
        void ResetHandler();
    }
}
