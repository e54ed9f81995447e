/*
 * Immutable record of one metadata entry, holding source, name, type, value and unit as plain
 * strings. Each property carries the same field name for both LiteDB and JSON, so stored documents
 * and serialized text use identical keys.
 */
using System;
using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Metadata
{
    public class MetadataItem
    {
        #region Constructors

        /// <summary>
        /// JSON deserialization binds the five properties to these parameters by name; no argument
        /// is checked, so any of them may be null.
        /// </summary>
        [JsonConstructor]
        public MetadataItem( String source, String name, String type, String value, String unit)
        {
            Source = source;
            Name = name;
            Type = type;
            Value = value;
            Unit = unit;
        }

        /// <summary>
        /// Parameterless constructor marked for LiteDB, so documents are rebuilt without going
        /// through the public constructor.
        /// </summary>
        [ BsonCtor]
        private MetadataItem()
        {
        }
        #endregion

        #region Properties

        [BsonField("Source")]
        [JsonProperty("Source")]
        public String Source { get; private init; }

        [BsonField("Name")]
        [JsonProperty("Name")]
        public String Name { get; private init; }

        [BsonField("Type")]
        [JsonProperty("Type")]
        public String Type { get; private init; }

        [BsonField("Value")]
        [JsonProperty("Value")]
        public String Value { get; private init; }

        [BsonField("Unit")]
        [JsonProperty("Unit")]
        public String Unit { get; private init; }

        #endregion
    }
}
