/*
 * Defines secure-storage key names. The names with {0} are format templates: the placeholder is a
 * prefix in the app registration keys and a suffix in the hardware token key, while the user token
 * key and the latest-user key are fixed.
 */
namespace NIRS_brineLix_App.Services.SecureStorage {
    public static class SecureStorageKeys {
        public const string AppRegistration_AppIdentity = "{0}_AppRegistration_AppIdentity";
        public const string AppRegistration_PrivateKey = "{0}_AppRegistration_PrivateKey";
        public const string AppRegistration_PublicKey = "{0}_AppRegistration_PublicKey";

        public const string CtsHardwareToken = "CtsHardwareToken_{0}";
        public const string CtsUserToken = "CtsUserToken";

        public const string LatestUser = "LatestUser";
    }
}
