/*
 * Pairs a position and style updates with a test on a string value.
 */
namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    public interface IResultStyleCondition
    {
        int Position { get; }

        ResultStyleUpdates ResultStyleUpdates { get; }

        bool IsConditionMetFor(string value);
    }
}
