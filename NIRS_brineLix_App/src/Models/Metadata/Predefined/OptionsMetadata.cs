/*
 * Describes a metadata entry whose value must be one of a fixed set of options, each pairing an
 * invariant key with a display name. Callers get a builder from one of the CreateBuilder
 * factories, add options with AddOption, then call Build. Build checks that any starting value is
 * among the option keys before creating the immutable entry. Validation and localization then go
 * through the stored MetadataOptions: an invariant value is valid when it is a key, a localized
 * value is turned back into its key, and a key is shown as its display name.
 */
namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Exceptions.Metadata;
    using Models.DisplayTemplate.DataTypes;
    using Models.Error;

    public class OptionsMetadata : PredefinedMetadata, IEquatable<OptionsMetadata>
    {
        /// <summary>
        /// The builder keeps the value as text, not as T: ToNullableString formats it in the
        /// invariant culture. The struct overload below does the same for nullable value types, so
        /// both paths store a string.
        /// </summary>
        public static IBuilder<T> CreateBuilder<T>(IDataType<T> dataType, string key, string displayName, string unit, T value, bool isOptional) where T : class =>
            new InternalBuilder<T>(dataType, key, displayName, unit, dataType.ToNullableString(value, CultureInfo.InvariantCulture), isOptional);

        public static IBuilder<T> CreateBuilder<T>(IDataType<T> dataType, string key, string displayName, string unit, T? value, bool isOptional) where T : struct =>
            new InternalBuilder<T>(dataType, key, displayName, unit, dataType.ToNullableString(value, CultureInfo.InvariantCulture), isOptional);

        private OptionsMetadata(string key, string type, string displayName, string unit, string value, bool isOptional, MetadataOptions options) :
            base(key, type, displayName, unit, value, isOptional)
        {
            IsReadOnly = false;
            Options = options;
        }

        public override bool IsReadOnly { get; }

        public MetadataOptions Options { get; }

        protected override bool ValidateInvariantInternal(string invariant) => Options.ContainsKey(invariant);

        /// <summary>
        /// The culture argument is not consulted: the lookup is by display name alone, and on
        /// success the matching key comes back as the invariant text.
        /// </summary>
        protected override bool ValidateLocalizedInternal(string localized, CultureInfo cultureInfo, [MaybeNullWhen(false)] out string invariant) => Options.TryGetKey(localized, out invariant);

        protected override bool TryLocalizeInternal(string invariant, CultureInfo cultureInfo, [MaybeNullWhen(false)] out string localized) => Options.TryGetDisplayName(invariant, out localized);

        /// <summary>
        /// base.Equals returns false for a null other, so the short-circuit ensures other is not
        /// null by the time the Options are compared.
        /// </summary>
        public bool Equals(OptionsMetadata? other) => base.Equals(other) && Options.Equals(other!.Options);

        public override bool Equals(object? obj) => Equals(obj as OptionsMetadata);

        public override int GetHashCode() => HashCode.Combine(base.GetHashCode(), Options);

        internal class InternalBuilder<T> : IBuilder<T>
        {
            private readonly string _key;
            private readonly string _type;
            private readonly string _displayName;
            private readonly string _unit;
            private readonly string? _value;
            private readonly bool _isOptional;
            private readonly MetadataOptions.Builder<T> _optionsBuilder;

            [Obsolete("Use factory methods.")]
            internal InternalBuilder(IDataType<T> dataType, string key, string displayName, string unit, string? value, bool isOptional)
            {
                Preconditions.ThrowIfNull(dataType, nameof(dataType));
                Preconditions.ThrowIfNull(key, nameof(key));

                DataType = dataType;
                _key = key;
                _type = dataType.GetIdentifierString();
                _displayName = displayName;
                _unit = unit;
                _value = value;
                _isOptional = isOptional;
                _optionsBuilder = new MetadataOptions.Builder<T>(dataType);
            }

            public IDataType<T> DataType { get; }

            public IBuilder<T> AddOption(T key, string displayName)
            {
                Preconditions.ThrowIfNull(key!, nameof(key));
                Preconditions.ThrowIfNull(displayName, nameof(displayName));

                _optionsBuilder.Add(key, displayName);

                return this;
            }

            public OptionsMetadata Build()
            {
                var options = _optionsBuilder.Build();

                // A null starting value skips the check. Otherwise the value text must equal one
                // of the option keys, so when a value was given, the options must be added before
                // Build.
                return _value is not null && !options.ContainsKey(_value) ? throw new PredefinedMetadataCreationException(ErrorIdentifier.APP7133_PredefinedMetadata_OptionsMetadata_ValueNotContained) : new OptionsMetadata(_key, _type, _displayName, _unit, _value, _isOptional, options);
            }
        }

        public interface IBuilder<T>
        {
            IDataType<T> DataType { get; }

            IBuilder<T> AddOption(T key, string displayName);

            OptionsMetadata Build();
        }
    }
}
