/*
 * Opens a link, given as a string or as a Uri, in the device browser through Xamarin.Essentials.
 * The argument checks run before each try block, so only failures from the browser call itself
 * become a BrowserException.
 */
using NIRS_brineLix_App.Exceptions.DeviceApplications;
using NIRS_brineLix_App.Services.DeviceApplications;
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Platform.ApplicationModel
{
    public class Browser : IBrowser
    {
        public async Task Open(string uri)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(uri, nameof(uri));

            try
            {
                await Xamarin.Essentials.Browser.OpenAsync(uri);
            }
            catch (Exception ex)
            {
                // Every exception type is caught here, so callers of either overload handle only
                // BrowserException.
                throw new BrowserException(ex);
            }
        }

        public async Task Open(Uri uri)
        {
            Preconditions.ThrowIfNull(uri, nameof(uri));

            try
            {
                await Xamarin.Essentials.Browser.OpenAsync(uri);
            }
            catch (Exception ex)
            {
                throw new BrowserException(ex);
            }
        }
    }
}
