/*
 * Sort direction starting at 1, so default(SortOrder) is zero, which matches neither member.
 */
namespace NIRS_brineLix_App.Models.Api
{
    public enum SortOrder
    {
        Asc = 1,
        Desc = 2
    }
}
