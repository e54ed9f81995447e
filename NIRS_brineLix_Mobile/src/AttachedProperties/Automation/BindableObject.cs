/*
 * Attached property that turns a template string into an element's AutomationId. When the template
 * changes, the handler asks the identifier service to derive an ID from the template and the
 * element, stores it in AutomationIdProperty, and then has the renderer helper apply it. The class
 * name shadows Xamarin.Forms.BindableObject, which is why that type is always written in full
 * here.
 */
using Xamarin.Forms;
using NIRS_brineLix_Mobile.Helpers.Automation;
using NIRS_brineLix_Mobile.Services.Automation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.AttachedProperties.Automation
{
    public static class BindableObject
    {
        /// <summary>
        /// Both services are resolved once, when this static class is first used, and are shared by
        /// every element.
        /// </summary>
        private static readonly IIdentifierService _identifierService = ViewModelLocator.Resolve<IIdentifierService>();
        private static readonly IRendererHelper _rendererHelper = ViewModelLocator.Resolve<IRendererHelper>();

        public static readonly BindableProperty BaseConventionTemplateProperty =
            BindableProperty.CreateAttached(
                       "BaseConventionTemplate",
                       typeof(string),
                       typeof(BindableObject),
                       default(string),
                       propertyChanged: HandleBaseConventionTemplateChanged);

        /// <summary>
        ///     Returns <c>BaseConventionTemplate</c> value.
        /// </summary>
        public static string GetBaseConventionTemplate(Xamarin.Forms.BindableObject @object)
        {
            return (string)@object.GetValue(BaseConventionTemplateProperty);
        }

        /// <summary>
        ///     Handles changing <c>BaseConventionTemplate</c> value.
        /// </summary>
        /// <param name="object">Object.</param>
        /// <param name="oldValue">Old string value.</param>
        /// <param name="newValue">New string value.</param>
        private static void HandleBaseConventionTemplateChanged(
            Xamarin.Forms.BindableObject @object,
            object oldValue,
            object newValue)
        {
            // A null or non-string value yields a null ID, which clears any AutomationId this
            // property set earlier.
            var baseConventionTemplate = newValue as string;

            string deployedAutomationId = null;

            if (baseConventionTemplate != null)
            {
                deployedAutomationId = _identifierService.DeriveBaseConventionId(
                    baseConventionTemplate,
                    @object);
            }

            // The renderer helper is called after the ID is stored, including when the ID was
            // cleared.
            @object.SetValue(Element.AutomationIdProperty, deployedAutomationId);
            _rendererHelper.UpdateAutomationId(@object);
        }

        /// <summary>
        ///     Sets <c>BaseConventionTemplate</c> value.
        /// </summary>
        public static void SetBaseConventionTemplate(Xamarin.Forms.BindableObject @object, string value)
        {
            @object.SetValue(BaseConventionTemplateProperty, value);
        }
    }
}
