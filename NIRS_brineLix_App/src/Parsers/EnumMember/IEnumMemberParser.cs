/*
 * Parses enum member names ignoring case, giving null or false when parsing fails.
 */
namespace NIRS_brineLix_App.Parsers.EnumMember
{
    public interface IEnumMemberParser
    {
        TEnum? ParseOrdinalIgnoreCaseOrNull<TEnum>(string value) where TEnum : struct;

        bool TryParseOrdinalIgnoreCase<TEnum>(string value, out TEnum result) where TEnum : struct;
    }
}
