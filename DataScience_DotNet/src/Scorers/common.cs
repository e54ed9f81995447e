/*
 * Defines the request and response types passed through scoring and the result value they carry. A
 * ScoringResult stores its value as a string beside a ScoringType tag; ScoringTypes maps type
 * names and runtime values to that tag and checks that a string parses as its tag. Results are
 * built either from a typed value, copying name and unit from an existing result, or from a string
 * checked against a ScoringResultConfig, and are wrapped in a ScoringResponse that can be tested
 * with a result matcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using DataScience_DotNet.Scorers.Interfaces;

namespace DataScience_DotNet.Scorers
{
    [MessagePack.MessagePackObject(true)]
    public class ScoringRequest : SpectrumBundle
    {
        public string DeviceConfigIdentity { get; set; } = null;
        public string CalibrationModelId { get; set; } = null;
        public string SampleIdentifier { get; set; } = null;
    }
    
    [MessagePack.MessagePackObject(true)]
    public class ScoringResponse
    {
        public List<ScoringResult> ScoringResultList { get; set; }

        public override int GetHashCode()
        {
            var hash = ScoringResultList.First().GetHashCode();
            foreach(var x in ScoringResultList)
            {
                hash ^= x.GetHashCode();
            }
            return hash;
        }

        public bool Equals(ScoringResponse other)
        {
            var countsMatch = ScoringResultList.Count == other.ScoringResultList.Count;
            var resultsMatch = ScoringResultList.Zip(other.ScoringResultList, (r0, r1) => r0.Equals(r1))
                .All();
            return countsMatch && resultsMatch;
        }

        /// <summary>
        /// Returns false for an empty list and stops at the first result the matcher accepts.
        /// </summary>
        public bool MatchesAny(IMatchResults matcher) => ScoringResultList.Any(result => matcher.Matches(result));
    }

    [MessagePack.MessagePackObject(true)]
    public class ScoringResult : IEquatable<ScoringResult>
    {
        public ScoringType Type { get; set; }
        [StringLength(100)] public string Value { get; set; }
        [StringLength(100)] public string Name { get; set; }
        [StringLength(100)] public string Unit { get; set; }

        public override int GetHashCode()
        {
            // A null Unit hashes like an empty one, so results with Unit null and Unit "" get the
            // same hash and, through Equals, compare equal.
            return (Type, Value, Name, Unit ?? "").GetHashCode();
        }

        public bool Equals(ScoringResult other)
        {
            return GetHashCode() == other.GetHashCode();
        }

        /// <summary>
        /// Instance method: the new result keeps this result's Name and Unit and takes Type and
        /// Value from the argument, e.g. Create(3L) gives Integer and "3", while a decimal falls
        /// through to String.
        /// </summary>
        public ScoringResult Create<T>(T value)
        {
            var type = ScoringTypes.Of(value);
            return new ScoringResult {Name = Name, Type = type, Value = value.ToString(), Unit = Unit};
        }

        public static ScoringResult Create(string valueAsString, ScoringResultConfig config)
        {
            // A config without Type yields String, which Validate always accepts; with Type
            // Integer, "12" passes and "1.5" throws ValidationException.
            var type = config.Type ?? ScoringType.String;
            var isValid = ScoringTypes.Validate(valueAsString, type);
            if(!isValid) throw new ValidationException($"Invalid type {type} for value {valueAsString}");
            return new ScoringResult {Name = config.Name, Type = type, Value = valueAsString, Unit = config.Unit};
        }

        public ScoringResponse Response() => new()
        {
            ScoringResultList = new List<ScoringResult> { this }
        };

        /// <summary>
        /// Keys are case-sensitive; any key other than the four property names returns null.
        /// </summary>
        public string GetValue(string key) => key switch
        {
            "Name" => Name,
            "Value" => Value,
            "Unit" => Unit,
            "Type" => Type.ToString(),
            _ => null
        };

        /// <summary>
        /// Works on a copy so this result is not changed; only keys present in values override the
        /// copied fields.
        /// </summary>
        public ScoringResult Update(Dictionary<string, string> values)
        {
            var result = new ScoringResult
            {
                Name = Name,
                Value = Value,
                Unit = Unit,
                Type = Type
            };

            if (values.ContainsKey("Name"))
            {
                result.Name = values["Name"];
            }

            if (values.ContainsKey("Value"))
            {
                result.Value = values["Value"];
            }

            if (values.ContainsKey("Unit"))
            {
                result.Unit = values["Unit"];
            }

            if (values.ContainsKey("Type"))
            {
                // The name goes through FromString, so it must be a lowercase TypeMap key such as
                // "float"; "Float" throws KeyNotFoundException.
                result.Type = ScoringTypes.FromString(values["Type"]);
            }

            return result;
        }
    }
    
    [MessagePack.MessagePackObject(true)]
    public class ScoringResultConfig
    {
        public ScoringType? Type { get; set; }
        [StringLength(100)] public string Name { get; set; }
        [StringLength(100)] public string Unit { get; set; }

        public override int GetHashCode()
        {
            return (Type, Name, Unit).GetHashCode();
        }

        public bool Equals(ScoringResultConfig other)
        {
            return GetHashCode() == other.GetHashCode();
        }
    }

    public static class ScoringTypes
    {
        public static Dictionary<string, ScoringType> TypeMap = new()
        {
            { "float", ScoringType.Float },
            { "integer", ScoringType.Integer },
            { "bool", ScoringType.Bool },
            { "string", ScoringType.String }
        };

        public static ScoringType FromString(string typeName)
        {
            return TypeMap[typeName];
        }
        
        /// <summary>
        /// Chooses by runtime type: float and double become Float, int and long Integer, bool Bool,
        /// and every other type, including decimal and short, String.
        /// </summary>
        public static ScoringType Of<T>(T value) => value switch
        {
            float => ScoringType.Float,
            double => ScoringType.Float,
            int => ScoringType.Integer,
            long => ScoringType.Integer,
            bool => ScoringType.Bool,
            _ => ScoringType.String
        };

        public static bool Validate(string valueAsString, ScoringType type)
        {
            switch (type)
            {
                case ScoringType.Float:
                    try
                    {
                        // Uses the invariant culture, so a period is the decimal separator
                        // whatever the current culture is.
                        double.Parse(valueAsString, System.Globalization.CultureInfo.InvariantCulture);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                case ScoringType.Integer:
                    try
                    {
                        // Uses the current culture and rejects values outside the 32-bit range,
                        // e.g. "3000000000" raises an overflow that the catch turns into false.
                        int.Parse(valueAsString);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                case ScoringType.Bool:
                    try
                    {
                        // Accepts "true" or "false" in any letter case, ignoring surrounding
                        // whitespace.
                        bool.Parse(valueAsString);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                case ScoringType.String:
                    return true;
            }
            return false;
        }
    }
}
