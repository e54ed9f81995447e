/*
 * Collects a sample's identifier, a free-text description and any predefined metadata inputs for
 * the current campaign, then hands them to the metadata manager and opens the results page. The
 * identifier can be typed or scanned and is checked by two rules. The predefined inputs, when the
 * manager has any, carry their own validity. A change in either validity re-evaluates the
 * navigate-to-results command, whose can-execute check requires both to be valid.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Metadata;
using NIRS_brineLix_App.UX.Models.Metadata.Predefined;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Extensions;
using NIRS_brineLix_Mobile.Models.Metadata;
using NIRS_brineLix_Mobile.Models.Validation;
using NIRS_brineLix_Mobile.Services.BarcodeScanner;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class DataCollectionSamplesViewModel : ViewModelBase
    {
        private readonly IBarcodeScannerService _barcodeScannerService;
        private readonly IMetadataManager _metadataManager;
        /// <summary>
        /// A snapshot of the manager's current campaign, taken once in the constructor; later
        /// changes in the manager show up here only if Campaign is set.
        /// </summary>
        private Campaign _campaign;
        private string _description;
        private PredefinedMetadataInputItems _predefinedMetadata;

        public DataCollectionSamplesViewModel(IBarcodeScannerService barcodeScannerService, IMetadataManager metadataManager, INavigationService navigationService, IThreadService threadService)
            : base(navigationService, threadService)
        {
            _barcodeScannerService = barcodeScannerService;
            _metadataManager = metadataManager;

            Title = AppResources.DataCollection;

            _campaign = _metadataManager.CurrentCampaign.Value;

            SampleIdentifier = new LiveRuleBasedValidatableObject<string>();
            // Empty or whitespace-only identifiers fail here; the regex below accepts an empty
            // string because of its * quantifier, so this rule is what makes the field required.
            SampleIdentifier.AddValidationRule(new NeitherNullNorWhitespaceRule(AppResources.Validation_Sample_NoSampleIdentifier));
            // Allows only ASCII letters and digits, hyphen, underscore, whitespace, German umlauts
            // and ß, dot and @; for example "A-12_b" passes and "A/12" fails on the slash.
            SampleIdentifier.AddValidationRule(new RegexRule(@"^[-a-zA-Z0-9_\sÄÖÜäöüß.@]*$", AppResources.Validation_Sample_InvalidCharacter));
            // Refreshing commands when validity flips keeps the results command's enabled state in
            // step with the field; without it the button would keep the state it had at
            // construction.
            SampleIdentifier.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(SampleIdentifier.IsValid))
                {
                    RefreshCommands();
                }
            };

            IPredefinedMetadataItems predefinedMetadataItems = _metadataManager.CurrentPredefinedMetadataItems.Value;
            // The manager may hold no predefined items, in which case PredefinedMetadata stays
            // null and the can-execute check treats it as valid.
            PredefinedMetadata = predefinedMetadataItems?.ToInputItems();
            if (PredefinedMetadata != null)
            {
                PredefinedMetadata.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(PredefinedMetadataInputItems.IsValid))
                    {
                        RefreshCommands();
                    }
                };
            }

            NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
            ScanCodeCommand = new AppCommand(async () => await ExecuteScanCodeCommand());
            NavigateToResultsCommand = new AppCommand(async () => await ExecuteNavigateToResultsCommand(), CanExecuteNavigateToResultsCommand);
        }

        #region Properties

        public Campaign Campaign
        {
            get => _campaign;
            set => SetProperty(ref _campaign, value);
        }

        public IRuleBasedValidatableObject<string> SampleIdentifier { get; }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public PredefinedMetadataInputItems PredefinedMetadata
        {
            get => _predefinedMetadata;
            set => SetProperty(ref _predefinedMetadata, value);
        }

        #endregion

        #region Commands

        public IAppCommand NavigateBackCommand { get; }
        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }

        public IAppCommand ScanCodeCommand { get; }
        private async Task ExecuteScanCodeCommand()
        {
            // The scanned text replaces whatever the user typed.
            SampleIdentifier.Value = await _barcodeScannerService.ScanCode();
        }

        public IAppCommand NavigateToResultsCommand { get; }
        private async Task ExecuteNavigateToResultsCommand()
        {
            // The values are stored before navigating; NavigateTo is called without navigation
            // data, so the manager is how this page passes them on.
            _metadataManager.SetCurrentSample(SampleIdentifier.Value);
            _metadataManager.SetCurrentDescription(Description);
            _metadataManager.SetCurrentPredefinedMetadataItems(PredefinedMetadata);

            await _navigationService.NavigateTo<DataCollectionResultsViewModel>();
        }
        private bool CanExecuteNavigateToResultsCommand()
        {
            // Null predefined metadata counts as valid, so a campaign without predefined items
            // needs only a valid identifier.
            return SampleIdentifier.IsValid
                && (PredefinedMetadata == null || PredefinedMetadata.IsValid);
        }

        #endregion
    }
}
