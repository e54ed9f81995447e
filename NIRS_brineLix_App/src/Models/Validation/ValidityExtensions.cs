/*
 * Treats Valid and NotValidatable as acceptable and returns false for any other Validity.
 */
namespace NIRS_brineLix_App.Models.Validation
{
	public static class ValidityExtensions
	{

		public static bool IsValidOrNotValidatable(this Validity @this)
		{
			return @this == Validity.Valid || @this == Validity.NotValidatable;
		}
	}
}
