/*
 * Opens a URI in a browser, given either as a string or as a Uri.
 */
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Services.DeviceApplications {

    public interface IBrowser {
        Task Open(string uri);
        Task Open(Uri uri);
    }

}
