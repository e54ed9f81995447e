/*
 * Combines an existing User's six profile values with a UserToken, passing the values to the base
 * constructor and rejecting a null token.
 */
namespace NIRS_brineLix_App.Models.User
{
	public class TokenizedUser : User
	{
		public TokenizedUser(User user, UserToken token) : base(user.UserIdentity, user.Surname, user.Givenname, user.Email, user.UserCulture, user.OrganizationDisplayName)
		{
			Preconditions.ThrowIfNull(token, nameof(token));

			Token = token;
		}

		public UserToken Token { get; }
	}
}
