/*
 * Value types a score can take, read from and written to JSON as float, integer, bool or string.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace DataScience_DotNet.Scorers
{
	[JsonConverter(typeof(StringEnumConverter), typeof(SnakeCaseNamingStrategy))]
	public enum ScoringType
	{
		/// <summary>
		/// Float is 0, so an unset ScoringType means Float.
		/// </summary>
		[EnumMember(Value="float")]
		Float,
		[EnumMember(Value="integer")]
		Integer,
		[EnumMember(Value="bool")]
		Bool,
		[EnumMember(Value="string")]
		String
	}
}
