/*
 * Sends a user's feedback to the feedback service. It bundles a topic derived from the contact
 * category and the device, the message text, and metadata from the contact metadata builder.
 * AdditionalMetadata can be set before Send and is forwarded into that metadata. Failures while
 * building or sending are logged and shown in a dialog, then returned as a result instead of being
 * thrown.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Feedback;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.DeviceInfo;
using NIRS_brineLix_App.Services.Feedback;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Models.Contact;

namespace NIRS_brineLix_App.UX.Helpers.Contact
{
    using Spectrometer = NIRS_brineLix_App.Models.Spectrometer.Spectrometer;
    public class FeedbackSender : IFeedbackSender
    {
        private readonly IContactMetadataBuilder _contactMetadataBuilder;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly IFeedbackService _feedbackService;

        public FeedbackSender(IContactMetadataBuilder contactMetadataBuilder, IDeviceInfo deviceInfo, IExceptionHelper exceptionHelper, IFeedbackService feedbackService)
        {
            Preconditions.ThrowIfNull(contactMetadataBuilder, nameof(contactMetadataBuilder));
            Preconditions.ThrowIfNull(deviceInfo, nameof(deviceInfo));
            Preconditions.ThrowIfNull(exceptionHelper, nameof(exceptionHelper));
            Preconditions.ThrowIfNull(feedbackService, nameof(feedbackService));

            _contactMetadataBuilder = contactMetadataBuilder;
            _deviceInfo = deviceInfo;
            _exceptionHelper = exceptionHelper;
            _feedbackService = feedbackService;
        }

        /// <summary>
        /// Read on each Send call and passed to the metadata builder; null means no extra entries.
        /// </summary>
        public Dictionary<string, string> AdditionalMetadata { get; set; }

        public async Task<FeedbackSenderResult> Send(ContactCategory category, string message, Spectrometer spectrometer)
        {
            // These checks sit outside the try, so a null category or blank message never reaches
            // the dialog. Because the method is async, the exception is carried by the returned
            // task.
            Preconditions.ThrowIfNull(category, nameof(category));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(message, nameof(message));

            try
            {
                var feedback = new Feedback(category.BuildFeedbackTopic(_deviceInfo), message,
                    _contactMetadataBuilder.Build(spectrometer, AdditionalMetadata));
                return await _feedbackService.SendFeedback(feedback);
            }
            catch (System.Exception exception)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(exception, nameof(Send));
                // The failure result has both of its flags set to false.
                return new FeedbackSenderResult(false, false);
            }
        }
    }
}
