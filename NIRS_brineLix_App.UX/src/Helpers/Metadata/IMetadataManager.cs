/*
 * Holds the current campaign, sample, description and predefined metadata items as observable
 * states, each changed through its own synchronous setter. It assembles them into a MetadataSet on
 * request and, through ICache, can drop its cached data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.UX.Models.Metadata;
using NIRS_brineLix_App.UX.Models.Metadata.Predefined;

namespace NIRS_brineLix_App.UX.Helpers.Metadata
{
    public interface IMetadataManager : ICache
    {
        IObservableState<Campaign> CurrentCampaign { get; }

        IObservableState<Sample> CurrentSample { get; }

        IObservableState<string> CurrentDescription { get; }

        IObservableState<IPredefinedMetadataItems> CurrentPredefinedMetadataItems { get; }

        void SetCurrentCampaign(Campaign campaign);

        void SetCurrentDescription(string description);

        /// <summary>
        /// Takes an identifier string, whereas CurrentSample holds a Sample.
        /// </summary>
        void SetCurrentSample(string sampleIdentifier);

        void SetCurrentPredefinedMetadataItems(IEnumerable<IPredefinedMetadataWithValue> predefinedMetadataWithValues);

        /// <summary>
        /// Sets a template rather than values; the template is not itself exposed as a state.
        /// </summary>
        void SetPredefinedMetadataTemplate(IPredefinedMetadataTemplate predefinedMetadataTemplate);

        /// <summary>
        /// Unlike the setters, this is asynchronous and returns the assembled set.
        /// </summary>
        Task<MetadataSet> BuildMetadataSet();
    }
}
