/*
 * Derives styles for a string value from the given base styles.
 */
namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    public interface IResultStyleProvider
    {
        ResultStyles GetResultStylesFor(string value, ResultStyles baseResultStyles);
    }
}
