/*
 * Editable, self-validating value for one predefined metadata field. Create converts the metadata
 * for display, gets its display info, and turns the stored invariant value into the localized text
 * the user edits. Each change of Value runs validation again in the current culture. Validation
 * updates IsValid, the error messages and ValidatedInvariantValue. Through the
 * IPredefinedMetadataWithValue interface, consumers get that invariant form, not the edited text.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using NIRS_brineLix_App;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.UX.Models.Metadata.Predefined;
using NIRS_brineLix_Mobile.Extensions;
using NIRS_brineLix_Mobile.Models.Validation;

namespace NIRS_brineLix_Mobile.Models.Metadata
{
    public class PredefinedMetadataInputItem : ValidatableObject<string>, IPredefinedMetadataWithValue
    {
        /// <summary>
        /// The display form of the metadata is used both for the display info and for localizing
        /// the initial value. The original metadata is not kept.
        /// </summary>
        public static PredefinedMetadataInputItem Create(IPredefinedMetadata predefinedMetadata, string invariantValue)
        {
            Preconditions.ThrowIfNull(predefinedMetadata, nameof(predefinedMetadata));

            IPredefinedMetadata localizedPredefinedMetadata = predefinedMetadata.ConvertForDisplay();

            return new PredefinedMetadataInputItem(
                localizedPredefinedMetadata,
                localizedPredefinedMetadata.GetDisplayInfo(),
                localizedPredefinedMetadata.LocalizeOrInvariant(invariantValue));
        }

        private PredefinedMetadataInputItem(IPredefinedMetadata predefinedMetadata, PredefinedMetadataDisplayInfo displayInfo, string value)
        {
            Preconditions.ThrowIfNull(predefinedMetadata, nameof(predefinedMetadata));
            Preconditions.ThrowIfNull(displayInfo, nameof(displayInfo));

            PredefinedMetadata = predefinedMetadata;
            DisplayInfo = displayInfo;
            Value = value;

            // Validating here makes IsValid and ErrorMessages correct before the first edit, so a
            // required field that starts empty can show its missing message straight away.
            Validate();
        }

        /// <summary>
        /// The interface sees the value produced by the last validation, not the raw text in Value.
        /// </summary>
        string IPredefinedMetadataWithValue.Value => ValidatedInvariantValue;
        public IPredefinedMetadata PredefinedMetadata { get; }
        public PredefinedMetadataDisplayInfo DisplayInfo { get; }
        public string ValidatedInvariantValue { get; private set; }

        public override bool Validate()
        {
            // The text is parsed in CultureInfo.CurrentCulture. If the culture changes, the result
            // may differ until Validate runs again.
            MetadataValidity metadataValidity = PredefinedMetadata.ValidateLocalized(Value, CultureInfo.CurrentCulture, out string invariantValue);

            IsValid = metadataValidity.IsValid();
            ErrorMessages = GetErrorMessage(metadataValidity);
            ValidatedInvariantValue = invariantValue;

            return IsValid;
        }

        /// <summary>
        /// These one-element arrays are created on first need and then reused by later validations.
        /// Each call still wraps them in a new ReadOnlyCollection.
        /// </summary>
        private string[] _missingMessage;
        private string[] _invalidMessage;

        private ReadOnlyCollection<string> GetErrorMessage(MetadataValidity validity)
        {
            string[] errorMessages;

            switch (validity)
            {
                case MetadataValidity.MissingRequiredMetadata:
                    errorMessages = _missingMessage ??
                        (_missingMessage = new [] {DisplayInfo.MissingMessage});
                    break;
                case MetadataValidity.FormatIsWrong:
                    errorMessages = _invalidMessage ??
                        (_invalidMessage = new [] {DisplayInfo.InvalidMessage});
                    break;
                default:
                    // A valid value, or any other result not named above, gets an empty list of
                    // messages.
                    errorMessages = Array.Empty<string>();
                    break;
            }

            return new ReadOnlyCollection<string>(errorMessages);
        }

        /// <summary>
        /// Keeps validity in step with edits, so the IsValid change that the containing collection
        /// listens for follows each change to Value.
        /// </summary>
        protected override void OnValueChanged()
        {
            Validate();
        }
    }
}
