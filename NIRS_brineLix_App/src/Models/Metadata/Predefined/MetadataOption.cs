/*
 * Models a fixed set of choices for predefined metadata, each pairing a stored key string with a
 * display name. The nested Builder takes typed keys, rejects duplicate keys or display names, and
 * turns each key into invariant-culture text through the data type, so later lookups compare plain
 * strings ordinally. The built MetadataOptions is read-only through its own members and can only
 * be created by the Builder. Equality and hashing of the collection go through the Enumerables
 * helpers over its options.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using NIRS_brineLix_App.Exceptions.Metadata;
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;
using NIRS_brineLix_App.Models.Error;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections;
using System.Globalization;
using NIRS_brineLix_App.Models.Collections;

namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    public class MetadataOption : IEquatable<MetadataOption>
    {
        #region Constructor

        public MetadataOption(String key, String displayName)
        {
            Preconditions.ThrowIfNull(key, nameof(key));
            Preconditions.ThrowIfNull(displayName, nameof(displayName));
            Key = key;
            DisplayName = displayName;
        }
        #endregion

        #region Properties

        public String Key { get; }
        public String DisplayName { get; }
        #endregion

        #region IEquatable<MetadataOption>

        public Boolean Equals(MetadataOption? other)
        {
            // Two options are equal only when both key and display name match exactly; GetHashCode
            // combines the same two fields, so equal options hash alike.
            return other is not null && (ReferenceEquals(this, other) || Key == other.Key && DisplayName == other.DisplayName);
        }
        #endregion

        #region object

        public override Boolean Equals(Object? obj)
        {
            // The as-cast gives null for any other type, which the typed Equals then rejects.
            return obj is not null && Equals(obj as MetadataOption);
        }

        public override Int32 GetHashCode()
        {
            return HashCode.Combine(Key, DisplayName);
        }
        #endregion
    }

    public class MetadataOptions : IEnumerable<MetadataOption>, IEquatable<MetadataOptions>
    {
        #region Member Variables

        private readonly ReadOnlyCollection<MetadataOption> _options;
        #endregion

        #region Constructor

        /// <summary>
        /// Private, so the Builder is the only way to create instances; the read-only wrapper keeps
        /// the list from being changed through this type.
        /// </summary>
        private MetadataOptions(List<MetadataOption> options)
        {
            _options = new ReadOnlyCollection<MetadataOption>(options);
        }
        #endregion

        #region Getter

        public IEnumerable<String> GetDisplayNames()
        {
            return _options.Select(option => option.DisplayName);
        }

        public Boolean ContainsKey(String key)
        {
            // Comparison is ordinal and case-sensitive, so "A" does not match "a"; a null key
            // matches nothing.
            return _options.Any(option => option.Key.Equals(key, StringComparison.Ordinal));
        }

        public Boolean TryGetDisplayName(String key, [MaybeNullWhen(false)] out String displayName)
        {
            // The first match wins, and because the Builder rejects duplicate keys there is at
            // most one; a missing key leaves displayName null and returns false.
            displayName = _options.FirstOrDefault(option => option.Key.Equals(key, StringComparison.Ordinal))?.DisplayName;
            return displayName is not null;
        }

        public Boolean TryGetKey(String displayName, [MaybeNullWhen(false)] out String key)
        {
            // Reverse lookup from display name to key, also ordinal; display names are unique by
            // the Builder's rule, so the result is unambiguous.
            key = _options.FirstOrDefault(option => option.DisplayName.Equals(displayName, StringComparison.Ordinal))?.Key;
            return key is not null;
        }
        #endregion

        #region IEnumerable<MetadataOption>

        public IEnumerator<MetadataOption> GetEnumerator()
        {
            return _options.GetEnumerator();
        }
        #endregion 

        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _options.GetEnumerator();
        }
        #endregion

        #region IEquatable<MetadataOptions>

        public Boolean Equals(MetadataOptions? other)
        {
            // Reference equality is a shortcut; otherwise the two option lists are compared
            // element-wise through the Enumerables helper using MetadataOption equality.
            return other is not null && (ReferenceEquals(this, other) || Enumerables.Equals<MetadataOption>(_options, other._options));
        }
        #endregion

        #region object

        public override Boolean Equals(System.Object? obj)
        {
            return obj is not null && Equals(obj as MetadataOptions);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Enumerables.GetHashCode<MetadataOption>(_options));
        }
        #endregion

        #region Builder
        /// <summary>
        /// Collects options with typed keys. Uniqueness is checked on the typed value before it is
        /// formatted, and options keep the order in which Add was called.
        /// </summary>
        public class Builder<T>
        {
            #region Member Variables

            private readonly IDataType<T> _dataType;
            /// <summary>
            /// Used only to detect duplicate display names; they are compared with the default,
            /// case-sensitive string equality.
            /// </summary>
            private readonly HashSet<String> _displayNames;
            /// <summary>
            /// Holds the typed keys so duplicates are detected by T's own equality rather than by
            /// their formatted text.
            /// </summary>
            private readonly HashSet<T> _keys;
            private readonly List<MetadataOption> _options;
            #endregion

            #region Contructor

            public Builder(IDataType<T> dataType)
            {
                Preconditions.ThrowIfNull(dataType, nameof(dataType));

                _dataType = dataType;

                _displayNames = new HashSet<String>();
                _keys = new HashSet<T>();
                _options = new List<MetadataOption>();
            }
            #endregion

            #region Builder

            public Builder<T> Add(T key, String displayName)
            {
                Preconditions.ThrowIfNull(key, nameof(key));
                Preconditions.ThrowIfNull(displayName, nameof(displayName));

                // The key is recorded before the display name is checked, so a call that fails on
                // a duplicate display name still leaves its key in the set, and a later Add with
                // that key throws the duplicate-key error.
                if (!_keys.Add(key))
                {
                    throw new PredefinedMetadataCreationException(ErrorIdentifier.APP7131_PredefinedMetadata_OptionsMetadata_KeyAlreadyExists);
                }

                if (!_displayNames.Add(displayName))
                {
                    throw new PredefinedMetadataCreationException(ErrorIdentifier.APP7132_PredefinedMetadata_OptionsMetadata_DisplayNameAlreadyExists);
                }

                // The stored key is the invariant-culture text of the typed key, the same format
                // DataMetadata.ValidateLocalized produces, so a validated value can be looked up
                // directly with ContainsKey or TryGetDisplayName.
                _options.Add(new MetadataOption(_dataType.ToString(key, CultureInfo.InvariantCulture), displayName));
                return this;
            }

            public MetadataOptions Build()
            {
                // Each call wraps the options collected so far in a new MetadataOptions.
                return new MetadataOptions(_options);
            }
            #endregion
        }
        #endregion
    }
}
