/*
 * Logical operators, read from and written to JSON as the lowercase strings in their EnumMember
 * attributes.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace DataScience_DotNet.Scorers.Response.Matching.Logic
{
	[JsonConverter(typeof(StringEnumConverter), typeof(SnakeCaseNamingStrategy))]
	public enum Operator
	{
		/// <summary>
		/// And is 0, so an unset Operator means And.
		/// </summary>
		[EnumMember(Value = "and")]
		And,
		[EnumMember(Value = "or")]
		Or,
		[EnumMember(Value = "not")]
		Not
	}
}
