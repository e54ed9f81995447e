/*
 * Converts a raw template into the display template model; the return type is fully qualified
 * because the namespace also bears the DisplayTemplate name.
 */
using NIRS_brineLix_App.Models.DisplayTemplate;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;

namespace NIRS_brineLix_App.Parsers.DisplayTemplate
{
    public interface IDisplayTemplateParser
    {
        Models.DisplayTemplate.DisplayTemplate Parse(RawTemplate rawTemplate);
    }
}
