/*
 * Opens the platform email composer with an optional message and a list of recipients, and turns
 * any failure of the composer into an EmailException.
 */
using NIRS_brineLix_App.Exceptions.DeviceApplications;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Services.DeviceApplications;
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Platform.ApplicationModel
{
    public class Email : IEmail
    {
        public async Task Compose(Message message, params string[] recipients)
        {
            Preconditions.ThrowIfEnumerableContainsNullValues(recipients, nameof(recipients));

            try
            {
                // A null message opens the composer with a null subject and a null body.
                await Xamarin.Essentials.Email.ComposeAsync(message?.Subject, message?.Body, recipients);
            }
            catch (Exception ex)
            {
                throw new EmailException(ex);
            }
        }
    }
}
