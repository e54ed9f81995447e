/*
 * Produces one display item for a string value, starting from base styles, and exposes an integer
 * Position.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay
{
    public interface IResultDisplayItemProvider
    {
        int Position { get; }

        ResultDisplayItem GetResultDisplayItemFor(
            string value,
            ResultStyles baseResultStyles
        );
    }
}
