using System;
using System.Collections.ObjectModel;

namespace NIRS_brineLix_Mobile.Models.Validation
{
    /// <summary>
    /// A value with its validation state; derived classes say how it is validated.
    /// </summary>
    public abstract class ValidatableObject<T> : NotifyPropertyChanged, IValidatableObject<T>
    {
        private T _value;
        private bool _isValid = true;
        private ReadOnlyCollection<string> _errorMessages = new ReadOnlyCollection<string>(Array.Empty<string>());

        public T Value
        {
            get => _value;
            set => SetProperty(ref _value, value, onChanged: OnValueChanged);
        }

        public bool IsValid
        {
            get => _isValid;
            protected set => SetProperty(ref _isValid, value);
        }

        public ReadOnlyCollection<string> ErrorMessages
        {
            get => _errorMessages;
            protected set => SetProperty(ref _errorMessages, value);
        }

        public abstract bool Validate();

        protected virtual void OnValueChanged() { }
    }
}
