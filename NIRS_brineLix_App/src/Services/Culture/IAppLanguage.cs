/*
 * Reads the preferred language, overrides the primary language by tag, and resets the resource
 * context.
 */
namespace NIRS_brineLix_App.Services.Culture {

    public interface IAppLanguage {
        string GetPreferred();
        void OverridePrimaryLanguage(string languageTag);
        void ResetResourceContext();
    }

}
