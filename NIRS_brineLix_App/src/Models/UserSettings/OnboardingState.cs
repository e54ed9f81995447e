/*
 * Records whether onboarding was performed and when that state last changed. LiteDB fills it
 * through the private constructor and init setters, and JSON reads it through the two-argument
 * constructor.
 */
using System;
using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.UserSettings
{
	public class OnboardingState
	{
		[BsonCtor]
		private OnboardingState()
		{
		}

		public OnboardingState(bool isPerformed) : this(isPerformed, DateTimeOffset.Now)
		{
		}

		[JsonConstructor]
		public OnboardingState(bool isPerformed, DateTimeOffset modifiedAt)
		{
			IsPerformed = isPerformed;
			ModifiedAt = modifiedAt;
		}

		[BsonField(nameof(IsPerformed))]
		[JsonProperty(nameof(IsPerformed))]
		public bool IsPerformed { get; private init; }

		[BsonField(nameof(ModifiedAt))]
		[JsonProperty(nameof(ModifiedAt))]
		public DateTimeOffset ModifiedAt { get; private init; }

		/// <summary>
		/// Uses DateTimeOffset.MinValue, so any real modification time compares later than the
		/// default.
		/// </summary>
		public static readonly OnboardingState Default = new(isPerformed: false, modifiedAt: DateTimeOffset.MinValue);
	}
}
