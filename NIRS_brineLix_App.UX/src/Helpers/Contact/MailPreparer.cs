/*
 * Opens the device's mail composer with a prepared message. PrepareMail passes any message and
 * recipients to the email service. PrepareSupportMail builds the extended metadata and formats it
 * as a text body under a customer-support topic. It then addresses the message to the support
 * address of the current backend configuration and hands it to PrepareMail. Composer failures are
 * logged and shown in a dialog rather than propagated.
 */
using System.Collections.Specialized;
using System.Text;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Services.DeviceApplications;
using NIRS_brineLix_App.Services.DeviceInfo;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Models.Contact;

namespace NIRS_brineLix_App.UX.Helpers.Contact
{
    public class MailPreparer : IMailPreparer
    {
        private readonly IBackendHelper _backendHelper;
        private readonly IContactMetadataBuilder _contactMetadataBuilder;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IEmail _email;
        private readonly IExceptionHelper _exceptionHelper;

        public MailPreparer(IBackendHelper backendHelper, IContactMetadataBuilder contactMetadataBuilder, IDeviceInfo deviceInfo, IEmail email, IExceptionHelper exceptionHelper)
        {
            Preconditions.ThrowIfNull(backendHelper, nameof(backendHelper));
            Preconditions.ThrowIfNull(contactMetadataBuilder, nameof(contactMetadataBuilder));
            Preconditions.ThrowIfNull(deviceInfo, nameof(deviceInfo));
            Preconditions.ThrowIfNull(email, nameof(email));
            Preconditions.ThrowIfNull(exceptionHelper, nameof(exceptionHelper));

            _backendHelper = backendHelper;
            _contactMetadataBuilder = contactMetadataBuilder;
            _deviceInfo = deviceInfo;
            _email = email;
            _exceptionHelper = exceptionHelper;
        }

        /// <summary>
        /// recipients is a params array, so callers can pass one address or several.
        /// </summary>
        public async Task PrepareMail(Message message, params string[] recipients)
        {
            try
            {
                await _email.Compose(message, recipients);
            }
            catch (System.Exception exception)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(exception, nameof(PrepareMail));
            }
        }

        public async Task PrepareSupportMail()
        {
            // This await sits outside any try, so a failure while fetching the backend version
            // reaches the caller. Only the compose step inside PrepareMail is caught.
            OrderedDictionary metadata = await _contactMetadataBuilder.BuildExtended();
            var supportMessage = new Message(ContactCategory.CustomerSupport.BuildFeedbackTopic(_deviceInfo),
                BuildSupportContentFromMetadata(metadata));
            string supportMailAddress = _backendHelper.CurrentBackendConfiguration.ContactInfo.SupportMailAddress;
            await PrepareMail(supportMessage, supportMailAddress);
        }

        /// <summary>
        /// Produces two blank lines, a header, its underline and another blank line, followed by
        /// one "key: value" line per entry in insertion order, e.g. "App build: 42". A null value
        /// prints as nothing after the colon.
        /// </summary>
        internal static string BuildSupportContentFromMetadata(OrderedDictionary metadata)
        {
            var stringBuilder = new StringBuilder().AppendLine().AppendLine()
                .AppendLine("- Additional Information -")
                .AppendLine("-------------------------")
                .AppendLine();
            foreach (var key in metadata.Keys)
            {
                stringBuilder.AppendLine($"{key}: {metadata[key]}");
            }
            return stringBuilder.ToString();
        }
    }
}
