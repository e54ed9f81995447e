// Stand-in for Xamarin.Forms.Platform.Android.ViewRenderer<TView, TNativeView>: the Android view that renders a
// Xamarin.Forms view through a native control. Setting the element calls OnElementChanged with the old and the new
// one; the renderers create their native control there.
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.View, IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TView Element { get; private set; }

        public TNativeView Control { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        global::Android.Views.View IVisualElementRenderer.View => Control;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected void SetNativeControl(TNativeView control) => Control = control;
    }
}
