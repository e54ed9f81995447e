/*
 * Validatable value whose checks come from a list of IValidationRule instances that callers add or
 * remove, with the list exposed read-only.
 */
using System.Collections.ObjectModel;

namespace NIRS_brineLix_Mobile.Models.Validation
{
    public interface IRuleBasedValidatableObject<T> : IValidatableObject<T>
    {
        ReadOnlyCollection<IValidationRule<T>> ValidationRules { get; }

        void AddValidationRule(IValidationRule<T> validationRule);
        void RemoveValidationRule(IValidationRule<T> validationRule);
    }
}
