/*
 * Builds automation IDs from a template and an instance, and list IDs also take a child count.
 */
namespace NIRS_brineLix_Mobile.Services.Automation
{
    public interface IIdentifierService
    {
        string DeriveBaseConventionId(string template, object instance);
        string DeriveListExtensionId(string template, object instance, int childCount);
    }
}
