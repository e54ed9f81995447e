/*
 * Holds a user's onboarding state with its own modification time. LiteDB stores it under an
 * integer id, and JSON serialization leaves that id out.
 */
using System;
using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.UserSettings
{
	public class UserSettings : ILocalId
	{
		[BsonCtor]
		private UserSettings()
		{
		}

		public UserSettings(OnboardingState onboardingState) : this(onboardingState, DateTimeOffset.Now)
		{
		}

		[JsonConstructor]
		public UserSettings(OnboardingState onboardingState, DateTimeOffset modifiedAt)
		{
			// A null onboarding state from JSON or a caller is replaced with
			// OnboardingState.Default, so this constructor never leaves the property null.
			OnboardingState = onboardingState ?? OnboardingState.Default;
			ModifiedAt = modifiedAt;
		}

		/// <summary>
		/// The public constructors leave this at 0, and it is ignored in JSON, so only LiteDB deals
		/// with it.
		/// </summary>
		[BsonId]
		[JsonIgnore]
		public int LocalId { get; private init; }

		[BsonField(nameof(OnboardingState))]
		[JsonProperty(nameof(OnboardingState))]
		public OnboardingState OnboardingState { get; private init; }

		[BsonField(nameof(ModifiedAt))]
		[JsonProperty(nameof(ModifiedAt))]
		public DateTimeOffset ModifiedAt { get; private init; }

		public static readonly UserSettings Default = new(OnboardingState.Default, modifiedAt: DateTimeOffset.MinValue);
	}
}
