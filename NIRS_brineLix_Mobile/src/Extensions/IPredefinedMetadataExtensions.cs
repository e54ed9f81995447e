/*
 * Prepares predefined metadata for input forms. ConvertForDisplay swaps bool metadata for a yes/no
 * options version. GetDisplayInfo builds a per-type PredefinedMetadataDisplayInfo holding the
 * name, missing-value message, invalid-value message, placeholder, hint, unit, input type and
 * option list. The private helpers compose the validation and hint texts from AppResources
 * formats, filling in the current culture's decimal separator, list separator and range bounds.
 * LocalizeOrInvariant returns the given invariant text whenever localization does not succeed.
 */
using System;
using System.Globalization;
using System.Linq;
using NIRS_brineLix_App;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models;
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_Mobile.Controls;
using NIRS_brineLix_Mobile.Models.Metadata;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class IPredefinedMetadataExtensions
    {
        /// <summary>
        /// Format for range bounds: at least one decimal digit, plus up to 16 more only when they
        /// are non-zero, so 5 prints as "5.0" and 0.25 as "0.25". Because the ToString calls pass
        /// no provider, the current culture supplies the decimal mark, giving "5,0" in a comma
        /// culture.
        /// </summary>
        private const string rangeBoundaryFormat = "0.0###############";

        public static IPredefinedMetadata ConvertForDisplay(this IPredefinedMetadata @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            // Convert metadata for better display (and option evaluation) without losing the ability to set the original
            // bool value when saving the metadata results
            return @this is BoolMetadata boolMetadata ? ToOptionsMetadata(boolMetadata) : @this;
        }

        /// <summary>
        /// Keeps the key, display name, unit and optionality, and adds exactly two options with
        /// real bool values: true as Yes first, then false as No. Because the values stay bool, the
        /// chosen option maps straight back to the bool that was replaced.
        /// </summary>
        private static OptionsMetadata ToOptionsMetadata(BoolMetadata @this)
        {
            return OptionsMetadata.CreateBuilder(BoolType.Instance,
                                                 @this.Key,
                                                 @this.DisplayName,
                                                 @this.Unit,
                                                 default,
                                                 @this.IsOptional)
                                  .AddOption(true,  AppResources.Yes)
                                  .AddOption(false, AppResources.No)
                                  .Build();
        }

        public static PredefinedMetadataDisplayInfo GetDisplayInfo(this IPredefinedMetadata @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            // Dispatches on the runtime metadata type, and the name shown falls back to the key
            // when DisplayName is null. Float, Int and Range metadata get a numeric input type;
            // Options and String metadata pass no input type.
            switch (@this)
            {
                case FloatMetadata _:
                    // The placeholder is 1.23 formatted in the current culture, so users in a
                    // comma culture see "1,23", matching the separator that is put into the
                    // invalid-value message.
                    return new PredefinedMetadataDisplayInfo(@this.DisplayName                                          ?? 
                                                             @this.Key,
                                                             AppResources.Validation_Common_MissingEntry, 
                                                             string.Format(AppResources.Validation_Metadata_Float, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator),
                                                             1.23.ToString(CultureInfo.CurrentCulture),
                                                             null,
                                                             @this.Unit,
                                                             DataInputType.Float,
                                                             null);
                case IntMetadata _:
                    return new PredefinedMetadataDisplayInfo(@this.DisplayName ?? @this.Key, 
                                                             AppResources.Validation_Common_MissingEntry, 
                                                             string.Format(AppResources.Validation_Metadata_Int, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator),
                                                             123.ToString(CultureInfo.CurrentCulture),
                                                             null,
                                                             @this.Unit,
                                                             DataInputType.Integer,
                                                             null);
                case OptionsMetadata optionsMetadata:
                    // A single null entry is placed before the option display names, so slot 0
                    // stands for "nothing selected" and option i appears at index i + 1. For
                    // example, options shown as Yes and No give [null, "Yes", "No"].
                    return new PredefinedMetadataDisplayInfo(@this.DisplayName                      ?? @this.Key, 
                                                             AppResources.Validation_Common_MissingSelection, 
                                                             GetOptionMetadataInvalidMessage(optionsMetadata),
                                                             AppResources.Metadata_Option_Placeholder,
                                                             null,
                                                             @this.Unit,
                                                             null,
                                                             s_nullValueArray.Concat(optionsMetadata.Options.GetDisplayNames()).ToArray());

                case RangeMetadata rangeMetadata:
                    // A range is entered like a float; the hint lists the bounds, or is null when
                    // neither bound is set.
                    return new PredefinedMetadataDisplayInfo(@this.DisplayName ?? @this.Key, 
                                                             AppResources.Validation_Common_MissingEntry, 
                                                             GetRangeDataInvalidMessage(rangeMetadata),
                                                             1.23.ToString(CultureInfo.CurrentCulture),
                                                             GetRangeMetadataHint(rangeMetadata),
                                                             @this.Unit,
                                                             DataInputType.Float,
                                                             null);
                case StringMetadata _:
                    return new PredefinedMetadataDisplayInfo(@this.DisplayName ?? @this.Key, 
                                                             AppResources.Validation_Common_MissingEntry, 
                                                             AppResources.Validation_Metadata_String,
                                                             AppResources.Metadata_String_Placeholder,
                                                             null,
                                                             @this.Unit,
                                                             null,
                                                             null);
                default:
                    // Any metadata type not matched above, including bool metadata that was not
                    // passed through ConvertForDisplay first, ends up here.
                    throw new InvalidOperationException($"Predefined metadata of type \"{@this.GetType()}\" are not supported.");
            }
        }

        /// <summary>
        /// Lists all option names joined by the culture's list separator plus a space; with "," as
        /// the separator, options A, B and C become "A, B, C".
        /// </summary>
        private static string GetOptionMetadataInvalidMessage(OptionsMetadata optionMetadata)
        {
            return string.Format(AppResources.Validation_Metadata_Option, 
                                 string.Join(CultureInfo.CurrentUICulture.TextInfo.ListSeparator + " ",
                                             optionMetadata.Options.Select(option => option.DisplayName)));
        }

        private static string GetRangeDataInvalidMessage(RangeMetadata rangeMetadata)
        {
            // Picks one of four messages: both bounds, minimum only, maximum only, or the plain
            // float message when the range is unbounded. Every message also receives the decimal
            // separator as its first argument.
            if (rangeMetadata.Range.Minimum.HasValue && rangeMetadata.Range.Maximum.HasValue)
            {
                return string.Format(AppResources.Validation_Metadata_Range_MinMax, 
                                     CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, 
                                     rangeMetadata.Range.Minimum?.ToString(rangeBoundaryFormat),
                                     rangeMetadata.Range.Maximum?.ToString(rangeBoundaryFormat));
            }

            if (rangeMetadata.Range.Minimum.HasValue)
            {
                return string.Format(AppResources.Validation_Metadata_Range_Min, 
                                     CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, 
                                     rangeMetadata.Range.Minimum?.ToString(rangeBoundaryFormat));
            }

            if (rangeMetadata.Range.Maximum.HasValue)
            {
                return string.Format(AppResources.Validation_Metadata_Range_Max, 
                                     CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                                     rangeMetadata.Range.Maximum?.ToString(rangeBoundaryFormat));
            }

            return string.Format(AppResources.Validation_Metadata_Float, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        }

        /// <summary>
        /// Mirrors GetRangeDataInvalidMessage without the separator argument, and returns null when
        /// the range has no bounds.
        /// </summary>
        private static string GetRangeMetadataHint(RangeMetadata rangeMetadata)
        {
            if (rangeMetadata.Range.Minimum.HasValue && rangeMetadata.Range.Maximum.HasValue)
            {
                return string.Format(AppResources.Common_MinMaxValues, 
                                     rangeMetadata.Range.Minimum?.ToString(rangeBoundaryFormat),
                                     rangeMetadata.Range.Maximum?.ToString(rangeBoundaryFormat));
            }

            if (rangeMetadata.Range.Minimum.HasValue)
            {
                return string.Format(AppResources.Common_MinValue, 
                                     rangeMetadata.Range.Minimum?.ToString(rangeBoundaryFormat));
            }

            if (rangeMetadata.Range.Maximum.HasValue)
            {
                return string.Format(AppResources.Common_MaxValue, 
                                     rangeMetadata.Range.Maximum?.ToString(rangeBoundaryFormat));
            }

            return null;
        }
        
        /// <summary>
        /// Returns the localized text only when TryLocalize reports success for the current
        /// culture; otherwise it returns the invariant text unchanged.
        /// </summary>
        public static string LocalizeOrInvariant(this IPredefinedMetadata @this, string invariant)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            return @this.TryLocalize(invariant, CultureInfo.CurrentCulture, out string localized)
                    ? localized
                    : invariant;
        }

        /// <summary>
        /// A shared one-element array whose null entry marks the empty selection; Concat reads it
        /// and leaves it unchanged.
        /// </summary>
        private static readonly string[] s_nullValueArray = new string[] {null};
    }
}
