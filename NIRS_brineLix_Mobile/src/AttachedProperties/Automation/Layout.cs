/*
 * Attached property that gives a Layout an AutomationId derived from a template and the layout's
 * current number of children. Setting a template subscribes the layout to ChildAdded and
 * ChildRemoved, so the ID is recomputed whenever children change. Clearing the template
 * unsubscribes and sets the ID to null. A private read-only attached flag records whether the
 * handlers are attached, and every recomputation ends by passing the layout to the renderer
 * helper.
 */
using System;
using Xamarin.Forms;
using NIRS_brineLix_Mobile.Helpers.Automation;
using NIRS_brineLix_Mobile.Services.Automation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.AttachedProperties.Automation
{
    public static class Layout
    {
        private static readonly IIdentifierService _identifierService = ViewModelLocator.Resolve<IIdentifierService>();
        private static readonly IRendererHelper _rendererHelper = ViewModelLocator.Resolve<IRendererHelper>();

        public static readonly BindableProperty ListExtensionTemplateProperty =
            BindableProperty.CreateAttached(
                      "ListExtensionTemplate",
                      typeof(string),
                      typeof(Layout),
                      default(string),
                      propertyChanged: HandleListExtensionTemplateChanged);

        /// <summary>
        /// Read-only attached flag that marks HandleChildrenModified as subscribed on this layout.
        /// The key is private, so only this class can change the flag.
        /// </summary>
        private static readonly BindablePropertyKey ChildListenerInitializedPropertyKey =
            BindableProperty.CreateAttachedReadOnly(
                   "ChildListenerInitialized",
                   typeof(bool),
                   typeof(Layout),
                   default(bool));

        private static readonly BindableProperty ChildListenerInitializedProperty =
            ChildListenerInitializedPropertyKey.BindableProperty;

        /// <summary>
        ///     Returns <c>ListExtensionTemplate</c> value.
        /// </summary>
        public static string GetListExtensionTemplate(Xamarin.Forms.Layout layout)
        {
            return (string)layout.GetValue(ListExtensionTemplateProperty);
        }

        /// <summary>
        ///     Handles changing <c>ListExtensionTemplate</c> value.
        /// </summary>
        /// <param name="object">Object.</param>
        /// <param name="oldValue">Old string value.</param>
        /// <param name="newValue">New string value.</param>
        private static void HandleListExtensionTemplateChanged(
            Xamarin.Forms.BindableObject @object,
            object oldValue,
            object newValue)
        {
            // The handler throws for any object that is not a Layout, because it relies on child
            // events and Children.
            if (!(@object is Xamarin.Forms.Layout layout))
                throw new ArgumentException("Expecting Layout", nameof(@object));

            var isChildListenerInitialized = GetChildListenerInitialized(layout);

            // The flag prevents a double subscription: switching from one non-null template to
            // another leaves the handlers in place and only recomputes the ID.
            if (newValue != null && !isChildListenerInitialized)
            {
                layout.ChildAdded += HandleChildrenModified;
                layout.ChildRemoved += HandleChildrenModified;
                SetChildListenerInitialized(layout, true);
            }

            // The handlers are removed only when the template returns to null, which keeps each
            // subscribe paired with one unsubscribe.
            if (newValue == null && isChildListenerInitialized)
            {
                layout.ChildAdded -= HandleChildrenModified;
                layout.ChildRemoved -= HandleChildrenModified;
                SetChildListenerInitialized(layout, false);
            }

            UpdateAutomationId(layout);
        }

        public static void SetListExtensionTemplate(Xamarin.Forms.Layout layout, string value)
        {
            layout.SetValue(ListExtensionTemplateProperty, value);
        }

        private static bool GetChildListenerInitialized(Xamarin.Forms.Layout layout)
        {
            return (bool)layout.GetValue(ChildListenerInitializedProperty);
        }

        private static void SetChildListenerInitialized(
            Xamarin.Forms.Layout layout,
            bool value)
        {
            layout.SetValue(ChildListenerInitializedPropertyKey, value);
        }

        /// <summary>
        /// Runs on every child add or remove for a layout that has a template, and derives the ID
        /// again from the new child count.
        /// </summary>
        private static void HandleChildrenModified(object sender, ElementEventArgs e)
        {
            if (!(sender is Xamarin.Forms.Layout layout))
                throw new ArgumentException("Expecting Layout", nameof(sender));

            UpdateAutomationId(layout);
        }

        private static void UpdateAutomationId(Xamarin.Forms.Layout layout)
        {
            var listExtensionTemplate = GetListExtensionTemplate(layout);
            if (listExtensionTemplate == null)
            {
                // With no template the ID is cleared, matching the unsubscribed state.
                layout.SetValue(Element.AutomationIdProperty, null);
            }
            else
            {
                // The child count is passed to the identifier service. For example, a layout with
                // 3 children is derived with 3, and after ChildAdded it is derived again with
                // whatever Children.Count holds at that point.
                var childCount = layout.Children.Count;

                var deployedAutomationId = _identifierService.DeriveListExtensionId(
                    listExtensionTemplate,
                    layout,
                    childCount);

                layout.SetValue(Element.AutomationIdProperty, deployedAutomationId);
            }

            _rendererHelper.UpdateAutomationId(layout);
        }
    }
}
