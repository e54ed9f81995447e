// Stand-in for Xamarin.Forms.Platform.Android's IVisualElementRenderer and ElementChangedEventArgs<T>: what the
// platform asks Xamarin.Forms' Registrar for (created with the Android context) and then gives the element, and the
// old and new element a renderer is told of.
using System;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }

        /// <summary>The native view that shows the element.</summary>
        global::Android.Views.View View { get; }

        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }
}
