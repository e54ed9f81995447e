/*
 * Renderer helper whose automation ID update does nothing.
 */
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Helpers.Automation
{
    public class DummyRendererHelper : IRendererHelper
    {
        public void UpdateAutomationId(BindableObject @object)
        {
        }
    }
}
