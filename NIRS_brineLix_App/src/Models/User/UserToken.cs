/*
 * Holds a token's user identity with typed creation and expiry times. It checks the current local
 * time against that window, either by throwing a UserTokenOutOfTimeRangeException carrying an
 * error identifier or by returning a bool.
 */
using System;
using NIRS_brineLix_App.Exceptions.User;

namespace NIRS_brineLix_App.Models.User
{
	public class UserToken
	{
		public UserToken(string userIdentity, DateTimeOffset createdAt, DateTimeOffset expiresAt)
		{
			Preconditions.ThrowIfStringIsNullOrWhiteSpace(userIdentity, nameof(userIdentity));

			UserIdentity = userIdentity;
			CreatedAt = createdAt;
			ExpiresAt = expiresAt;
		}

		public string UserIdentity { get; }

		public DateTimeOffset CreatedAt { get; }

		public DateTimeOffset ExpiresAt { get; }

		public void ThrowIfOutOfTimeRange()
		{
			DateTimeOffset now = DateTimeOffset.Now;

			// The future-creation check runs first, so a token failing both checks reports the
			// time inconsistency, not expiry.
			if (CreatedAt > now)
			{
				throw new UserTokenOutOfTimeRangeException(Error.ErrorIdentifier.APP4004_User_UserTokenTimeInconsistency, now, this);
			}

			if (ExpiresAt < now)
			{
				throw new UserTokenOutOfTimeRangeException(Error.ErrorIdentifier.APP4005_User_UserTokenExpired, now, this);
			}
		}

		public bool IsInTimeRange()
		{
			DateTimeOffset now = DateTimeOffset.Now;

			// Both bounds are inclusive, so a token whose ExpiresAt equals now still counts as in
			// range.
			if (CreatedAt > now || ExpiresAt < now)
			{
				return false;
			}

			return true;
		}
	}
}
