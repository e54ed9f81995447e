/*
 * Pairs a Validity with an optional reason text. It is built through factory methods, stored by
 * LiteDB field by field, and converted to and from JSON by the nested converter. In JSON, Valid
 * and Invalid become an object with a boolean Ok and a string Reason, while NotValidated and
 * NotValidatable are written as null. Reading turns Ok back into Valid or Invalid only, so the
 * other two states do not survive a JSON round trip.
 */
using LiteDB;
using Newtonsoft.Json;
using JsonReader = Newtonsoft.Json.JsonReader;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using JsonWriter = Newtonsoft.Json.JsonWriter;

namespace NIRS_brineLix_App.Models.Validation
{
	[JsonConverter(typeof(ReasonedValidityConverter))]
	public class ReasonedValidity
	{
		public static ReasonedValidity NotValidated()
		{
			return new ReasonedValidity(Validity.NotValidated, null);
		}
		public static ReasonedValidity NotValidatable()
		{
			return new ReasonedValidity(Validity.NotValidatable, null);
		}

		public static ReasonedValidity Valid()
		{
			return new ReasonedValidity(Validity.Valid, null);
		}

		public static ReasonedValidity Invalid(string invalidityReason)
		{
			return new ReasonedValidity(Validity.Invalid, invalidityReason);
		}

		public ReasonedValidity(Validity validity, string invalidityReason)
		{
			Validity = validity;
			InvalidityReason = invalidityReason;
		}

		/// <summary>
		/// Maps true to Valid and false to Invalid, and keeps the reason either way, so a valid
		/// result can still carry text.
		/// </summary>
		public ReasonedValidity(bool isValid, string invalidityReason) : this(isValid ? Validity.Valid : Validity.Invalid, invalidityReason)
		{
		}

		[BsonCtor]
		private ReasonedValidity()
		{
		}

		[BsonId]
		public int LocalId { get; private init; }

		[BsonField(nameof(Validity))]
		public Validity Validity { get; private init; }

		[BsonField(nameof(InvalidityReason))]
		public string InvalidityReason { get; private init; }

		public class ReasonedValidityConverter : JsonConverter<ReasonedValidity>
		{
			/// <summary>
			/// The backend always expect a "bool" value and a "string?" at the same time. 
			/// So we have to serialize our type into that kind of object,
			/// as long as we don't have a need for a similar structure, we keep it private for now.
			/// </summary>
			private struct BackendValidity
			{
				public bool Ok;
				public string Reason;
			}
			
			public override void WriteJson(JsonWriter writer, ReasonedValidity value, JsonSerializer serializer)
			{
				if (value == null)
				{
					writer.WriteNull();
					return;
				}

				// Only the two yes-or-no states become an object. For example, Invalid with reason
				// "too short" is written as Ok false, Reason "too short".
				if (value.Validity == Validity.Valid || value.Validity == Validity.Invalid)
				{
					var output = new BackendValidity()
					{
						Ok = value.Validity == Validity.Valid,
						Reason = value.InvalidityReason
					};
					serializer.Serialize(writer, output);
					return;
				}
				
				// Any other Validity, such as NotValidated or NotValidatable, is written as a JSON
				// null.
				writer.WriteNull();
			}

			public override ReasonedValidity ReadJson(JsonReader reader, System.Type objectType, ReasonedValidity existingValue,
				bool hasExistingValue, JsonSerializer serializer)
			{
				// Reading into a nullable struct lets a JSON null come back as null instead of a
				// default-filled struct.
				var input = serializer.Deserialize<BackendValidity?>(reader);

				if (input != null)
				{
					// Missing fields keep their defaults, so an empty JSON object reads as Invalid
					// with a null reason.
					return new ReasonedValidity(input.Value.Ok, input.Value.Reason);
				}
				
				return null;
			}
		}
	}
}
