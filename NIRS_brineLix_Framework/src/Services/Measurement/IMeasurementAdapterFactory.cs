/*
 * Resolves asynchronously which measurement adapter to use for a given device id.
 */
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public interface IMeasurementAdapterFactory
    {
        Task<IMeasurementAdapter> Create(string deviceId);
    }
}
