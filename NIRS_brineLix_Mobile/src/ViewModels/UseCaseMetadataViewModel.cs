/*
 * Edits the sample metadata for the current use case: the sample identifier, a description and the
 * predefined metadata items, all loaded from the metadata manager when the screen is built. Both
 * the identifier and the predefined items report IsValid changes that trigger a command refresh,
 * so SaveCommand re-evaluates whenever validity changes. Save writes all three values back to the
 * manager and then navigates back. Cancel only navigates back, so edits are not written.
 */
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Metadata;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Models.Metadata;
using NIRS_brineLix_App.UX.Models.Metadata.Predefined;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Extensions;
using NIRS_brineLix_Mobile.Models.Metadata;
using NIRS_brineLix_Mobile.Models.Validation;
using NIRS_brineLix_Mobile.Services.BarcodeScanner;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class UseCaseMetadataViewModel : ViewModelBase
    {
        private readonly IBarcodeScannerService _barcodeScannerService;
        private readonly IMetadataManager _metadataManager;

        #region View properties

        private UseCase _useCase;
        private string _description;
        private PredefinedMetadataInputItems _predefinedMetadata;

        #endregion

        public UseCaseMetadataViewModel(
            IBarcodeScannerService barcodeScannerService,
            IMetadataManager metadataManager,
            INavigationService navigationService,
            IThreadService threadService,
            IUseCaseManager useCaseManager
        ) : base(navigationService, threadService)
        {
            _barcodeScannerService = barcodeScannerService;
            _metadataManager = metadataManager;

            Title = useCaseManager.CurrentUseCase.Value.ShortName;
            _useCase = useCaseManager.CurrentUseCase.Value;
            _description = _metadataManager.CurrentDescription.Value;

            #region Sample Identifier
            
            // Starts from the current sample's identifier, or null when no sample is set.
            SampleIdentifier = new LiveRuleBasedValidatableObject<string>
            {
                Value = _metadataManager.CurrentSample.Value?.Identifier
            };
            // The pattern accepts only letters A to Z, digits, hyphen, underscore, whitespace,
            // dot, @, the German umlauts and ß. The * also lets an empty string match. For example
            // "Probe 12" passes, while "A/B" fails on the slash.
            SampleIdentifier.AddValidationRule(
                new RegexRule(
                    "^[-a-zA-Z0-9_\\sÄÖÜäöüß.@]*$",
                    AppResources.Validation_Sample_InvalidCharacter
                )
            );
            SampleIdentifier.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
            {
                // Only IsValid changes matter here, because SaveCommand's availability depends on
                // them.
                if (e.PropertyName == nameof(IRuleBasedValidatableObject<string>.IsValid))
                {
                    RefreshCommands();
                }
            };
            
            #endregion
            
            #region Predefined metadata

            // Null when the manager holds no predefined items. In that case no handler is
            // attached, and saving depends on the identifier alone.
            PredefinedMetadata = _metadataManager.CurrentPredefinedMetadataItems.Value?.ToInputItems();
            if (PredefinedMetadata is PredefinedMetadataInputItems predefinedMetadata)
            {
                predefinedMetadata.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
                {
                    if (e.PropertyName == nameof(IRuleBasedValidatableObject<string>.IsValid))
                    {
                        RefreshCommands();
                    }
                };
            }

            #endregion

            ScanCodeCommand = new AppCommand(async () => await ExecuteScanCodeCommand());
            CancelCommand = new AppCommand(async () => await ExecuteCancelCommand());
            SaveCommand = new AppCommand(async () => await ExecuteSaveCommand(), CanExecuteSaveCommand);
        }

        #region Sample specific properties

        public UseCase UseCase
        {
            get => _useCase;
            set => SetProperty(ref _useCase, value);
        }

        #endregion

        #region Bindable properties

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

        public IAppCommand ScanCodeCommand { get; }

        private async Task ExecuteScanCodeCommand()
        {
            // The scanned code replaces any identifier typed so far.
            SampleIdentifier.Value = await _barcodeScannerService.ScanCode();
        }

        public IAppCommand CancelCommand { get; }

        private Task ExecuteCancelCommand()
        {
            return _navigationService.NavigateBack();
        }

        public IAppCommand SaveCommand { get; }

        private async Task ExecuteSaveCommand()
        {
            // Values reach the manager only here; nothing is pushed while the user edits.
            _metadataManager.SetCurrentSample(SampleIdentifier.Value);
            _metadataManager.SetCurrentDescription(Description);
            _metadataManager.SetCurrentPredefinedMetadataItems(PredefinedMetadata);
            await _navigationService.NavigateBack();
        }

        private bool CanExecuteSaveCommand()
        {
            // A null PredefinedMetadata counts as valid, which matches a use case without
            // predefined items.
            return
                SampleIdentifier.IsValid &&
                (PredefinedMetadata == null || PredefinedMetadata.IsValid);
        }

        #endregion
    }
}
