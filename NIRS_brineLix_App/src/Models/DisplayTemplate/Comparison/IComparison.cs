/*
 * Tests one string value against the condition the implementation holds.
 */
namespace NIRS_brineLix_App.Models.DisplayTemplate.Comparison
{
    public interface IComparison
    {
        bool Compare(
            string value
        );
    }
}
