/*
 * Keeps a behavior's BindingContext in step with the element it is attached to, so bindings
 * declared on the behavior resolve against the same view model as the element. Attaching records
 * the element as AssociatedObject, copies its current context and subscribes to its
 * BindingContextChanged event. Detaching unsubscribes and clears AssociatedObject.
 */
using System;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Behaviors
{
    /// <inheritdoc />
    public class BehaviorBase<T> : Behavior<T> where T : BindableObject
    {
        public T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            AssociatedObject = bindable;

            // A null context is not copied at attach time; the behavior keeps its own until the
            // element's context changes.
            if (bindable.BindingContext != null)
            {
                BindingContext = bindable.BindingContext;
            }

            // The subscription must be removed in OnDetachingFrom, or the element would keep
            // calling into a detached behavior whose AssociatedObject is null.
            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        /// <summary>
        /// Runs both for the behavior's own context changes and, through the handler above, for the
        /// element's, and each time re-reads the element's current context.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
