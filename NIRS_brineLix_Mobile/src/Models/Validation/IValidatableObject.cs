/*
 * Value of type T with validation state: Validate returns a bool alongside IsValid and
 * ErrorMessages, and the type raises property change notifications.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace NIRS_brineLix_Mobile.Models.Validation
{
    public interface IValidatableObject<T> : INotifyPropertyChanged
    {
        T Value { get; set; }

        bool IsValid { get; }
        ReadOnlyCollection<string> ErrorMessages { get; }

        bool Validate();
    }
}
