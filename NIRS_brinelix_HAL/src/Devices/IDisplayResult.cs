using System.Threading.Tasks;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// Display the result of the sample analysis on the devices display.
    /// </summary>
    public interface IDisplayResult
    {
        /// <summary>
        /// Displays the result.
        /// </summary>
        /// <param name="result">
        /// if false:
        /// Hemoglobinanalyse fehhlgeschlagen
        /// bitte erneut versuchen
        /// Me366
        /// if true:
        /// HbT: 17,2 g/d
        /// SpO2: 92,3 %
        /// Me466
        /// </param>
        /// <returns></returns>
        Task DisplayResult(bool result);

    }
}
