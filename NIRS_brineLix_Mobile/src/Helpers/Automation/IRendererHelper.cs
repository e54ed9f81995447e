/*
 * Called by the automation attached properties right after they change an element's AutomationId.
 */
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Helpers.Automation
{
    public interface IRendererHelper
    {
        void UpdateAutomationId(BindableObject @object);
    }
}
