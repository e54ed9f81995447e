/*
 * Builds contact metadata as an OrderedDictionary, which keeps insertion order. Build works
 * synchronously from a spectrometer plus extra entries, while BuildExtended works asynchronously
 * with no input.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;

namespace NIRS_brineLix_App.UX.Helpers.Contact
{
    public interface IContactMetadataBuilder
    {
        OrderedDictionary Build(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer, Dictionary<string, string> additionalMetadata);

        Task<OrderedDictionary> BuildExtended();
    }
}
