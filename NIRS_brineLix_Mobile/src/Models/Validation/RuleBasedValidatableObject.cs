using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NIRS_brineLix_Mobile.Models.Validation
{
    /// <summary>
    /// Valid when every rule passes; the messages are those of the failing rules. Validates on request.
    /// </summary>
    public class RuleBasedValidatableObject<T> : ValidatableObject<T>, IRuleBasedValidatableObject<T>
    {
        private readonly List<IValidationRule<T>> _validationRules = new List<IValidationRule<T>>();

        public ReadOnlyCollection<IValidationRule<T>> ValidationRules => _validationRules.AsReadOnly();

        public void AddValidationRule(IValidationRule<T> validationRule) => _validationRules.Add(validationRule);

        public void RemoveValidationRule(IValidationRule<T> validationRule) => _validationRules.Remove(validationRule);

        public override bool Validate()
        {
            ErrorMessages = _validationRules.Where(rule => !rule.Check(Value)).Select(rule => rule.ErrorMessage).ToList().AsReadOnly();
            IsValid = ErrorMessages.Count == 0;
            return IsValid;
        }
    }

    /// <summary>
    /// Validates again whenever the value or the rules change.
    /// </summary>
    public class LiveRuleBasedValidatableObject<T> : RuleBasedValidatableObject<T>, IRuleBasedValidatableObject<T>
    {
        public new void AddValidationRule(IValidationRule<T> validationRule)
        {
            base.AddValidationRule(validationRule);
            Validate();
        }

        public new void RemoveValidationRule(IValidationRule<T> validationRule)
        {
            base.RemoveValidationRule(validationRule);
            Validate();
        }

        protected override void OnValueChanged() => Validate();
    }
}
