/*
 * Collects a feedback message, a category and an optional spectrometer, then sends them through
 * the feedback sender. The constructor fills the pickers with all contact categories and the known
 * spectrometers, preselecting general feedback and the active spectrometer. Initialize then
 * applies presets passed as navigation data, including a message built from an exception and extra
 * metadata for the sender. Submitting sets IsSubmittingFeedback for the duration of the send so
 * the command is disabled meanwhile. On success it clears the message and shows an online or
 * offline confirmation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Feedback;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Contact;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_App.UX.Models.Contact;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class ContactViewModel : ViewModelBase
    {
        private readonly IErrorMessageCreator _errorMessageCreator;
        private readonly IFeedbackSender _feedbackSender;
        private readonly IKnownSpectrometerManager _knownSpectrometerManager;

        private ContactCategory[] _categories;
        private ContactCategory _selectedCategory;
        private List<KnownSpectrometer> _knownSpectrometers;
        private KnownSpectrometer _selectedKnownSpectrometer;
        private string _feedbackMessage;
        private bool _isSubmittingFeedback;
        /// <summary>
        /// True only after the last send was processed successfully; drives the confirmation
        /// display.
        /// </summary>
        private bool _isFeedbackSubmitted;
        private string _successInfoMessage;

        public ContactViewModel(
            IConnectedSpectrometerManager connectedSpectrometerManager,
            IErrorMessageCreator errorMessageCreator,
            IFeedbackSender feedbackSender,
            INavigationService navigationService,
            IKnownSpectrometerManager knownSpectrometerManager,
            IThreadService threadService)
            : base(navigationService, threadService)
        {
            _errorMessageCreator = errorMessageCreator;
            _feedbackSender = feedbackSender;
            _knownSpectrometerManager = knownSpectrometerManager;

            Title = AppResources.Contact;

            _categories = ContactCategory.GetValues();
            _selectedCategory = ContactCategory.GeneralFeedback;

            _knownSpectrometers = GetKnownSpectrometers();
            // ConnectedSpectrometer is assignable to KnownSpectrometer, so the active device
            // becomes the default selection.
            _selectedKnownSpectrometer = connectedSpectrometerManager.ActiveSpectrometer;

            SubmitFeedbackCommand = new AppCommand(
                async () => await ExecuteSubmitFeedbackCommand(),
                CanExecuteSubmitFeedbackCommand
            );
        }

        /// <summary>
        /// Puts null at index 0 so the picker offers an entry for no spectrometer; for example, two
        /// known devices give a list of three with null first.
        /// </summary>
        private List<KnownSpectrometer> GetKnownSpectrometers()
        {
            var knownSpectrometers = _knownSpectrometerManager.GetKnownSpectrometers();
            knownSpectrometers.Insert(0, null);
            return knownSpectrometers;
        }

        /// <summary>
        /// navigationData must be ContactPresets. Each non-null preset overrides the constructor's
        /// default, and a null preset keeps that default.
        /// </summary>
        public override void Initialize(object navigationData)
        {
            var contactPresets = (ContactPresets)navigationData;

            if (contactPresets.Category != null)
            {
                SelectedCategory = contactPresets.Category;
            }

            if (contactPresets.KnownSpectrometer != null)
            {
                SelectedKnownSpectrometer = contactPresets.KnownSpectrometer;
            }

            if (contactPresets.Exception != null)
            {
                // Only the Body of the created error message is used, becoming the editable text,
                // which also enables submit.
                FeedbackMessage = _errorMessageCreator.CreateWithEnrichedMessage(contactPresets.Exception, true).Body;
            }

            // Assigned even when null, replacing whatever metadata the sender held before.
            _feedbackSender.AdditionalMetadata = contactPresets.Metadata;
        }

        public ContactCategory[] Categories
        {
            get => _categories;
            set => SetProperty(ref _categories, value);
        }

        public ContactCategory SelectedCategory
        {
            get => _selectedCategory;
            set => SetProperty(ref _selectedCategory, value);
        }

        public List<KnownSpectrometer> KnownSpectrometers
        {
            get => _knownSpectrometers;
            set => SetProperty(ref _knownSpectrometers, value);
        }

        public KnownSpectrometer SelectedKnownSpectrometer
        {
            get => _selectedKnownSpectrometer;
            set => SetProperty(ref _selectedKnownSpectrometer, value);
        }

        public string FeedbackMessage
        {
            get => _feedbackMessage;
            // Uses the refreshing setter because CanExecuteSubmitFeedbackCommand reads it, so
            // typing enables or disables submit.
            set => SetPropertyAndRefreshCommands(ref _feedbackMessage, value);
        }

        public bool IsSubmittingFeedback
        {
            get => _isSubmittingFeedback;
            // Uses the refreshing setter so the submit command is disabled while a send is running
            // and enabled again afterwards.
            set => SetPropertyAndRefreshCommands(ref _isSubmittingFeedback, value);
        }

        public bool IsFeedbackSubmitted
        {
            get => _isFeedbackSubmitted;
            set => SetProperty(ref _isFeedbackSubmitted, value);
        }

        public string SuccessInfoMessage
        {
            get => _successInfoMessage;
            set => SetProperty(ref _successInfoMessage, value);
        }

        #region SubmitFeedback Command

        public IAppCommand SubmitFeedbackCommand { get; }

        private async Task ExecuteSubmitFeedbackCommand()
        {
            // Cleared first so an earlier confirmation disappears while a new send runs.
            IsFeedbackSubmitted = false;
            IsSubmittingFeedback = true;

            FeedbackSenderResult result = await _feedbackSender.Send(SelectedCategory, FeedbackMessage, SelectedKnownSpectrometer);

            // On failure the message is kept so the user can retry, and IsFeedbackSubmitted ends
            // up false.
            if (result.SuccessfulProcessed)
            {
                FeedbackMessage = "";
                // WasTransmittedToBackend chooses between the normal confirmation and the offline
                // one, which is shown when the feedback was processed without reaching the
                // backend.
                SuccessInfoMessage = result.WasTransmittedToBackend ?
                    SuccessInfoMessage = AppResources.Contact_Confirmation :
                    AppResources.Contact_Confirmation_Offline;
            }

            IsFeedbackSubmitted = result.SuccessfulProcessed;
            // Cleared last, which enables submit again if a message remains.
            IsSubmittingFeedback = false;
        }

        private bool CanExecuteSubmitFeedbackCommand()
        {
            // Example: a message of only spaces gives false; "Hi" while no send is running gives
            // true.
            return !string.IsNullOrWhiteSpace(FeedbackMessage) && !IsSubmittingFeedback;
        }

        #endregion
    }
}
