/*
 * Satisfies the identifier service by returning null from both methods, whatever arguments are
 * passed.
 */
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.Services.Automation
{
    public class NullIdentifierService : IIdentifierService
    {
        public string DeriveBaseConventionId(string template, object instance) => null;

        public string DeriveListExtensionId(string template, object instance, int childCount) => null;
    }
}
