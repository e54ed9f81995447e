/*
 * Opens web addresses in the device browser. The address can be a given string or Uri, or the
 * promotional or customer address from the current backend configuration. Browser failures are
 * logged and shown in a dialog. Argument checks throw instead, and because the methods are async
 * the exception travels in the returned task.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Services.DeviceApplications;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.Exception;

namespace NIRS_brineLix_App.UX.Helpers.Contact
{
    public class WebsiteOpener : IWebsiteOpener
    {
        private readonly IBackendHelper _backendHelper;
        private readonly IBrowser _browser;
        private readonly IExceptionHelper _exceptionHelper;

        public WebsiteOpener(IBackendHelper backendHelper, IBrowser browser, IExceptionHelper exceptionHelper)
        {
            Preconditions.ThrowIfNull(backendHelper, nameof(backendHelper));
            Preconditions.ThrowIfNull(browser, nameof(browser));
            Preconditions.ThrowIfNull(exceptionHelper, nameof(exceptionHelper));

            _backendHelper = backendHelper;
            _browser = browser;
            _exceptionHelper = exceptionHelper;
        }

        public async Task OpenWebsite(string uri)
        {
            // Rejects null, empty or whitespace-only strings before the browser is tried.
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(uri, nameof(uri));

            try
            {
                await _browser.Open(uri);
            }
            catch (System.Exception exception)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(exception, nameof(OpenWebsite));
            }
        }

        public async Task OpenWebsite(Uri uri)
        {
            Preconditions.ThrowIfNull(uri, nameof(uri));

            try
            {
                await _browser.Open(uri);
            }
            catch (System.Exception exception)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(exception, nameof(OpenWebsite));
            }
        }

        public Task OpenPromotionalWebsite()
        {
            // Which OpenWebsite overload runs depends on the declared type of
            // PromotionalWebsiteLink. The configuration is read at call time, so a backend switch
            // takes effect on the next call.
            return OpenWebsite(_backendHelper.CurrentBackendConfiguration.ContactInfo.PromotionalWebsiteLink);
        }

        public Task OpenCustomerWebsite()
        {
            return OpenWebsite(_backendHelper.CurrentBackendConfiguration.BaseUri);
        }
    }
}
