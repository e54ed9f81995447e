/*
 * Holds an ordered, read-only sequence of predefined metadata entries. The sequence is filled
 * through the nested Builder and then enumerated. Equality and hashing compare the contained
 * entries through the shared Enumerables helpers.
 */
namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Models.Collections;

    public class PredefinedMetadataTemplate : IPredefinedMetadataTemplate, IEquatable<PredefinedMetadataTemplate>
    {
        /// <summary>
        /// A shared instance with no entries, for callers that need a template but have nothing to
        /// put in it.
        /// </summary>
        public static readonly PredefinedMetadataTemplate Empty = new PredefinedMetadataTemplate(Array.Empty<IPredefinedMetadata>());

        private readonly IEnumerable<IPredefinedMetadata> _collection;

        private PredefinedMetadataTemplate(IEnumerable<IPredefinedMetadata> collection)
        {
            _collection = collection;
        }

        public IEnumerator<IPredefinedMetadata> GetEnumerator() => _collection.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _collection.GetEnumerator();

        public bool Equals(PredefinedMetadataTemplate? other) => other is not null && (ReferenceEquals(this, other) || Enumerables.Equals(_collection, other._collection));

        public override bool Equals(object? obj) => Equals(obj as PredefinedMetadataTemplate);

        public override int GetHashCode() => HashCode.Combine(Enumerables.GetHashCode(_collection));

        public class Builder
        {
            private readonly List<IPredefinedMetadata> _collection = new List<IPredefinedMetadata>();

            public Builder Add(IPredefinedMetadata metadata)
            {
                Preconditions.ThrowIfNull(metadata, nameof(metadata));

                _collection.Add(metadata);

                return this;
            }

            /// <summary>
            /// ToArray copies the list, so entries added to the builder after Build do not appear
            /// in templates already built, and the builder can be reused.
            /// </summary>
            public PredefinedMetadataTemplate Build() => new PredefinedMetadataTemplate(_collection.ToArray());
        }
    }
}
