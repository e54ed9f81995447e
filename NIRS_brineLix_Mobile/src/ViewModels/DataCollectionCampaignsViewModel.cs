/*
 * Shows the open campaigns and filters them by name as the user types, then passes a chosen
 * campaign to the metadata manager before opening the samples page. InitializeAsync must run first
 * because it builds the ListFiltering wrapper that search depends on, and until then text changes
 * are ignored. Each change of text cancels the previous filtering operation and starts a new one
 * whose result replaces FilteredCampaigns. Pausing the page cancels any pending operation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Constants;
using NIRS_brineLix_App.UX.Helpers.Metadata;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Models.Filtering;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class DataCollectionCampaignsViewModel : ViewModelBase
    {
        #region Fields

        private readonly ICampaignManager _campaignManager;

        private readonly IMetadataManager _metadataManager;
        
        private ListFiltering<Campaign> _filtering;

        private ListFilteringOperation<Campaign> _filteringOperation;

        #endregion

        #region Constructors

        public DataCollectionCampaignsViewModel(ICampaignManager campaignManager, IMetadataManager metadataManager, INavigationService navigationService, IThreadService threadService)
            : base(navigationService, threadService)
        {
            _campaignManager = campaignManager;
            _metadataManager = metadataManager;

            Title = AppResources.DataCollection;

            NavigateToSampleCommand = new AppCommand<Campaign>(async (campaign) => await ExecuteNavigateToSampleCommand(campaign));
        }

        #endregion

        #region Overrides

        public override async Task InitializeAsync(object navigationData)
        {
            var campaigns = await _campaignManager.GetOpenCampaignsFilteringDefaultCampaign();
            _filtering = new ListFiltering<Campaign>(campaigns);
            // Before any search, the visible list is the unfiltered set held by the filtering
            // wrapper.
            FilteredCampaigns = _filtering.Items;
        }

        public override void OnPause() => _filteringOperation?.Cancel();

        #endregion

        #region Search

        private string _searchText;
		public string SearchText
        {
            get => _searchText;
			set => SetPropertyAndRefreshCommands(ref _searchText, value, () => OnSearchTextChanged(value));
        }

        private void OnSearchTextChanged(string searchText)
        {
            if (_filtering == null || searchText == null)
                return;

            // Cancelling the previous operation means that when the user types "so" then "soi",
            // only the "soi" search is left to deliver a list.
            _filteringOperation?.Cancel();

            // Matches case-insensitively on Name only, and the callback assigns the result to
            // FilteredCampaigns, which notifies through SetProperty; the delay comes from
            // Settings.
            _filteringOperation = _filtering.StartFiltering(
                campaign => campaign.Name.ContainsIgnoreCase(searchText),
                campaigns => FilteredCampaigns = campaigns,
                Settings.DataCollectionCampaignsFilterDelay);
        }

        private List<Campaign> _filteredCampaigns;
        public List<Campaign> FilteredCampaigns
        {
            get => _filteredCampaigns;
            set => SetProperty(ref _filteredCampaigns, value);
        }

        #endregion

        #region Navigate To Sample Command

        public IAppCommand NavigateToSampleCommand { get; }

        private async Task ExecuteNavigateToSampleCommand(Campaign campaign)
        {
            // Stored before navigating so the current campaign is already set when
            // DataCollectionSamplesViewModel is opened.
            _metadataManager.SetCurrentCampaign(campaign);
            await _navigationService.NavigateTo<DataCollectionSamplesViewModel>();
        }
        
        #endregion
    }
}
