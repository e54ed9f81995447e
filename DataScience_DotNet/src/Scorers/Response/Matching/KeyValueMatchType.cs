/*
 * Key-value match kinds, read from and written to JSON as the strings given in their EnumMember
 * attributes.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace DataScience_DotNet.Scorers.Response.Matching
{
	[JsonConverter(typeof(StringEnumConverter), typeof(SnakeCaseNamingStrategy))]
	public enum KeyValueMatchType
	{
		/// <summary>
		/// Equal is 0, the enum's default value.
		/// </summary>
		[EnumMember(Value = "equal")]
		Equal = 0,
		[EnumMember(Value = "doesNotContain")]
		DoesNotContain
	}
}
