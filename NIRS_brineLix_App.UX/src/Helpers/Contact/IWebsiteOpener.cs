/*
 * Opens a website given as a string or a Uri, or opens the customer or promotional site without an
 * address argument.
 */
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.UX.Helpers.Contact
{
    public interface IWebsiteOpener
    {
        Task OpenWebsite(string uri);

        Task OpenWebsite(Uri uri);

        Task OpenCustomerWebsite();

        Task OpenPromotionalWebsite();
    }
}
