/*
 * Turns a raw predefined metadata template into typed metadata entries, one per raw parameter,
 * choosing the entry kind from the parameter's validation block and its declared data type. Parse
 * walks the parameters in order and adds each parsed entry to a builder. ParseRawParameter
 * resolves the type name through the enum member parser and dispatches to the options, range or
 * plain creators. Default values and option values are converted through the matching IDataType.
 * Every failure surfaces as a RawPredefinedMetadataTemplateParsingException carrying the
 * template's identity, so one bad parameter rejects the whole template.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NIRS_brineLix_App.Exceptions.Metadata;
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.Models.Metadata.Predefined.Raw;
using NIRS_brineLix_App.Models.Metadata.Predefined.Specialized;
using NIRS_brineLix_App.Parsers.EnumMember;

namespace NIRS_brineLix_App.Parsers.Metadata
{
    public class PredefinedMetadataTemplateParser : IPredefinedMetadataTemplateParser
    {
        private readonly IEnumMemberParser _enumMemberParser;

        public PredefinedMetadataTemplateParser(IEnumMemberParser enumMemberParser)
        {
            Preconditions.ThrowIfNull(enumMemberParser, nameof(enumMemberParser));

            _enumMemberParser = enumMemberParser;
        }

        public IPredefinedMetadataTemplate Parse(RawPredefinedMetadataTemplate rawTemplate)
        {
            Preconditions.ThrowIfNull(rawTemplate, nameof(rawTemplate));

            // A missing or empty parameter list short-circuits to the shared Empty template
            // instead of building a new one.
            if (rawTemplate.Parameters == null || rawTemplate.Parameters.Count == 0)
            {
                return PredefinedMetadataTemplate.Empty;
            }

            var templateBuilder = new PredefinedMetadataTemplate.Builder();

            foreach (var rawParameter in rawTemplate.Parameters)
            {
                // Exceptions from ParseRawParameter are not caught here, so parsing stops at the
                // first bad parameter and no partial template is returned.
                templateBuilder.Add(ParseRawParameter(rawParameter, rawTemplate.Identity));
            }

            return templateBuilder.Build();
        }

        private IPredefinedMetadata ParseRawParameter(RawParameter rawParameter, string identity)
        {
            // This is null when Type is missing or names no DataTypeIdentifier member; the options
            // and plain creators then throw UnknownType, while the range path reports
            // IncorrectType.
            var identifier = _enumMemberParser.ParseOrdinalIgnoreCaseOrNull<DataTypeIdentifier>(rawParameter.Type);

            // The DeviceIntegrationTime key has its own type rule, checked by
            // IntegrationTimeMetadata before any other handling, and a mismatch is reported as
            // IncorrectType.
            if (rawParameter.Key == "DeviceIntegrationTime" &&
                !IntegrationTimeMetadata.ValidateDataType(identifier))
            {
                throw new RawPredefinedMetadataTemplateParsingException(
                    ErrorIdentifier.APP7153_PredefinedMetadata_RawTemplate_IncorrectType, identity);
            }

            // Options win over a range when both are given; a validation block with neither falls
            // through to plain data metadata, the same as having no validation.
            if (rawParameter.Validation != null)
            {
                if (rawParameter.Validation.Options != null)
                {
                    return CreateOptionsMetadata(identifier, rawParameter, rawParameter.Validation.Options,
                        identity);
                }
                else if (rawParameter.Validation.Range != null)
                {
                    return CreateRangeMetadata(identifier, rawParameter, rawParameter.Validation.Range,
                        identity);
                }
            }

            return CreateDataMetadata(identifier, rawParameter, identity);
        }

        private static OptionsMetadata CreateOptionsMetadata(DataTypeIdentifier? identifier,
            RawParameter rawParameter, List<RawOption> rawOptions, string identity)
        {
            // Struct types and string need different builder helpers because the default value is
            // carried as T?, which means Nullable<T> for structs and a nullable reference for
            // classes.
            switch (identifier)
            {
                case DataTypeIdentifier.Bool:
                    return BuildOptionsMetadata(CreateBuilderForStructs(BoolType.Instance, rawParameter, identity),
                        rawOptions, identity);
                case DataTypeIdentifier.Float:
                    return BuildOptionsMetadata(CreateBuilderForStructs(FloatType.Instance, rawParameter, identity),
                        rawOptions, identity);
                case DataTypeIdentifier.Int:
                    return BuildOptionsMetadata(CreateBuilderForStructs(IntType.Instance, rawParameter, identity),
                        rawOptions, identity);
                case DataTypeIdentifier.String:
                    return BuildOptionsMetadata(CreateBuilderForClasses(StringType.Instance, rawParameter, identity),
                        rawOptions, identity);
                default:
                    throw new RawPredefinedMetadataTemplateParsingException(
                        ErrorIdentifier.APP7152_PredefinedMetadata_RawTemplate_UnknownType, identity);
            }
        }

        private static OptionsMetadata BuildOptionsMetadata<T>(OptionsMetadata.IBuilder<T> builder,
            List<RawOption> rawOptions, string identity)
        {
            foreach (var rawOption in rawOptions)
            {
                // Option values are parsed with the invariant culture, so for Float a value like
                // "0.5" reads the same under any device locale; an unparsable value aborts with
                // IncorrectType.
                if (!builder.DataType.TryParse(rawOption.Value, CultureInfo.InvariantCulture, out T? optionValue))
                {
                    throw new RawPredefinedMetadataTemplateParsingException(
                        ErrorIdentifier.APP7153_PredefinedMetadata_RawTemplate_IncorrectType, identity);
                }

                try
                {
                    // optionValue is non-null here because TryParse succeeded; the description
                    // falls back to the raw value text, so value "10" with no description gets the
                    // description "10".
                    builder.AddOption(optionValue!, rawOption.Description ?? rawOption.Value);
                }
                catch (PredefinedMetadataCreationException e)
                {
                    throw new RawPredefinedMetadataTemplateParsingException(
                        ErrorIdentifier.APP7155_PredefinedMetadata_RawTemplate_Option, identity, e);
                }
            }

            // Build can still reject the collected options as a whole, which is reported with the
            // same Option error as a rejected single option.
            try
            {
                return builder.Build();
            }
            catch (PredefinedMetadataCreationException e)
            {
                throw new RawPredefinedMetadataTemplateParsingException(
                    ErrorIdentifier.APP7155_PredefinedMetadata_RawTemplate_Option, identity, e);
            }
        }

        private static OptionsMetadata.IBuilder<T> CreateBuilderForClasses<T>(
            IDataType<T> dataType, RawParameter rawParameter, string identity) where T : class
        {
            // The parameter's Value becomes the builder's default and is converted up front, so a
            // bad default fails with IncorrectType before any option is read.
            return OptionsMetadata.CreateBuilder(dataType, rawParameter.Key, rawParameter.DisplayName,
                rawParameter.Unit, GetClassValue(dataType, rawParameter.Value, identity), rawParameter.IsOptional);
        }

        private static OptionsMetadata.IBuilder<T> CreateBuilderForStructs<T>(IDataType<T> dataType,
            RawParameter rawParameter, string identity) where T : struct
        {
            return OptionsMetadata.CreateBuilder(dataType, rawParameter.Key, rawParameter.DisplayName,
                rawParameter.Unit, GetStructValue(dataType, rawParameter.Value, identity), rawParameter.IsOptional);
        }

        private static RangeMetadata CreateRangeMetadata(DataTypeIdentifier? identifier, RawParameter rawParameter,
            RawRange rawRange, string identity)
        {
            // Ranges are accepted only for Float parameters; any other or unresolved type is an
            // IncorrectType error.
            if (identifier != DataTypeIdentifier.Float)
            {
                throw new RawPredefinedMetadataTemplateParsingException(
                    ErrorIdentifier.APP7153_PredefinedMetadata_RawTemplate_IncorrectType, identity);
            }

            try
            {
                // A PredefinedMetadataCreationException raised while constructing the range or the
                // metadata is rewrapped with the Range error and the template identity.
                return new RangeMetadata(rawParameter.Key, rawParameter.DisplayName,
                    rawParameter.Unit, GetStructValue(FloatType.Instance, rawParameter.Value, identity),
                    rawParameter.IsOptional, new MetadataRange(rawRange.Minimum, rawRange.Maximum));
            }
            catch (PredefinedMetadataCreationException e)
            {
                throw new RawPredefinedMetadataTemplateParsingException(
                    ErrorIdentifier.APP7154_PredefinedMetadata_RawTemplate_Range, identity, e);
            }
        }

        private static PredefinedMetadata CreateDataMetadata(DataTypeIdentifier? identifier,
            RawParameter rawParameter, string identity)
        {
            // Without options or a range, each supported type maps to its own metadata class, and
            // the default value goes through the same conversion as in the options path.
            switch (identifier)
            {
                case DataTypeIdentifier.Bool:
                    return new BoolMetadata(rawParameter.Key, rawParameter.DisplayName,
                        rawParameter.Unit, GetStructValue(BoolType.Instance, rawParameter.Value, identity),
                        rawParameter.IsOptional);
                case DataTypeIdentifier.Float:
                    return new FloatMetadata(rawParameter.Key, rawParameter.DisplayName,
                        rawParameter.Unit, GetStructValue(FloatType.Instance, rawParameter.Value, identity),
                        rawParameter.IsOptional);
                case DataTypeIdentifier.Int:
                    return new IntMetadata(rawParameter.Key, rawParameter.DisplayName,
                        rawParameter.Unit, GetStructValue(IntType.Instance, rawParameter.Value, identity),
                        rawParameter.IsOptional);
                case DataTypeIdentifier.String:
                    return new StringMetadata(rawParameter.Key, rawParameter.DisplayName,
                        rawParameter.Unit, GetClassValue(StringType.Instance, rawParameter.Value, identity),
                        rawParameter.IsOptional);
                default:
                    throw new RawPredefinedMetadataTemplateParsingException(
                        ErrorIdentifier.APP7152_PredefinedMetadata_RawTemplate_UnknownType, identity);
            }
        }

        /// <summary>
        /// A null raw value means no default and returns null; a non-null value must convert
        /// through TryCastOrParseWhenString, or the parse fails with IncorrectType.
        /// </summary>
        private static T? GetStructValue<T>(IDataType<T> dataType, object? value, string identity) where T : struct
        {
            if (value == null)
            {
                return null;
            }

            if (dataType.TryCastOrParseWhenString(value, out T result))
            {
                return result;
            }

            throw new RawPredefinedMetadataTemplateParsingException(
                ErrorIdentifier.APP7153_PredefinedMetadata_RawTemplate_IncorrectType, identity);
        }

        /// <summary>
        /// This follows the same contract as GetStructValue, but for reference types such as
        /// string, where T? is a nullable reference rather than Nullable&lt;T&gt;.
        /// </summary>
        private static T? GetClassValue<T>(IDataType<T> dataType, object? value, string identity) where T : class
        {
            if (value == null)
            {
                return null;
            }

            if (dataType.TryCastOrParseWhenString(value, out T result))
            {
                return result;
            }

            throw new RawPredefinedMetadataTemplateParsingException(
                ErrorIdentifier.APP7153_PredefinedMetadata_RawTemplate_IncorrectType, identity);
        }
    }
}
