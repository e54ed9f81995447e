using System;
using System.Collections.Generic;

namespace NIRS_brineLix_Mobile.Models
{
    /// <summary>
    /// Base implementation of a multi binding property changed
    /// </summary>
    public abstract class NotifyPropertyChanged : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Set backing field for the property and raise property changed if the value is different.
        /// </summary>
        /// <typeparam name="TProperty">It does not have to be specified</typeparam>
        /// <param name="backingStore">The property backing store reference</param>
        /// <param name="value">The value to set</param>
        /// <param name="onChanging">Optional: Hook for code to run when the property changed event on-fly</param>
        /// <param name="onChanged">Optional: Hook for code to run when the properyt changed event occured</param>
        /// <param name="propertyName">It does not have to be specified</param>
        /// <returns>Returns true if the value is actually different and the property changed event was fired.</returns>
        protected bool SetProperty<TProperty>(ref TProperty backingStore, TProperty value, Action onChanging = null, Action onChanged = null, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // Uses Equals overrides or IEquatable when the type has them, else reference equality;
            // an equal value, or null over null, runs no hooks and raises no event.
            if (System.Collections.Generic.EqualityComparer<TProperty>.Default.Equals(backingStore, value))
                return false;

            // Runs while the backing store still holds the old value; if it throws, nothing is
            // stored or raised.
            onChanging?.Invoke();

            backingStore = value;

            // Runs after the store so it sees the new value, and before the event, so listeners
            // see its effects.
            onChanged?.Invoke();

            InvokePropertyChanged(propertyName);

            return true;
        }
        /// <summary>
        /// Base multi binding property changed event
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Run the property changed event
        /// </summary>
        /// <param name="propertyName"></param>
        protected void InvokePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // With no subscribers this does nothing.
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
