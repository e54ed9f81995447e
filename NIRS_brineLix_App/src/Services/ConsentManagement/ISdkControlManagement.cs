/*
 * Enables or disables third-party SDKs either individually by identifier or all at once.
 */
namespace NIRS_brineLix_App.Services.ConsentManagement {

    public interface ISdkControlManagement {
        void DisableAllSdks();
        void DisableSDK(string SdkIdentifier);
        void EnableAllSdks();
        void EnableSDK(string SdkIdentifier);
    }

}
