/*
 * Holds a user identity plus creation and expiry times kept as strings. Newtonsoft.Json builds it
 * through the annotated constructor, and only the two time properties carry the Encrypted
 * attribute.
 */
using NIRS_brineLix_App.Attributes;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.User
{
	public class CtsUserToken
	{
		[JsonConstructor]
		public CtsUserToken(string userIdentity, string createdAt, string expiresAt)
		{
			// The identity must contain non-whitespace text, but the time strings only need to be
			// non-null, so empty strings pass.
			Preconditions.ThrowIfStringIsNullOrWhiteSpace(userIdentity, nameof(userIdentity));
			Preconditions.ThrowIfNull(createdAt, nameof(createdAt));
			Preconditions.ThrowIfNull(expiresAt, nameof(expiresAt));

			UserIdentity = userIdentity;
			CreatedAt = createdAt;
			ExpiresAt = expiresAt;
		}

		[JsonProperty(nameof(UserIdentity))]
		public string UserIdentity { get; }
		
		[JsonProperty(nameof(CreatedAt))]
		[Encrypted]
		public string CreatedAt { get; }
		
		[JsonProperty(nameof(ExpiresAt))]
		[Encrypted]
		public string ExpiresAt { get; }
	}
}
