/*
 * Attached property that links a VisualElement to a page so that the element's measure is
 * invalidated each time that page appears. The link is made in a property-changing callback, which
 * runs before the new value is stored.
 */
using System;
using Xamarin.Forms;
using IVisualElementController = Xamarin.Forms.IVisualElementController;
using InvalidationTrigger = Xamarin.Forms.Internals.InvalidationTrigger;

namespace NIRS_brineLix_Mobile.AttachedProperties
{
    public static class MeasureInvalidation
    {
        public static readonly BindableProperty ParentPageProperty = BindableProperty.CreateAttached(
            "ParentPage",
            typeof(Page),
            typeof(MeasureInvalidation),
            null,
            BindingMode.OneWay,
            null,
            null,
            OnParentPagePropertyChanging,
            null);

        private static void OnParentPagePropertyChanging(
            BindableObject bindable,
            object oldValue,
            object newValue)
        {
            if (!(bindable is VisualElement visualElement))
                throw new ArgumentException("Expecting VisualElement", nameof(bindable));
            // GetParentPage still returns the old value at this point, so any assignment made
            // after a page was already set throws. A value that is not a Page subscribes nothing.
            if (GetParentPage(visualElement) != null)
                throw new InvalidOperationException("ParentPage may be set only once");
            if (newValue is Page newParentPage)
            {
                // One handler is added per page assignment, and it requests a MeasureChanged
                // invalidation on every Appearing.
                newParentPage.Appearing +=
                    (sender, e) => (visualElement as IVisualElementController)?.InvalidateMeasure(InvalidationTrigger.MeasureChanged);
            }
        }

        public static Page GetParentPage(VisualElement visualElement)
        {
            return (Page) visualElement.GetValue(ParentPageProperty);
        }

        public static void SetParentPage(VisualElement visualElement, Page value)
        {
            visualElement.SetValue(ParentPageProperty, value);
        }
    }
}
