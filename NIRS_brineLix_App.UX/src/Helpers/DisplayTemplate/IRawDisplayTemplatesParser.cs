/*
 * Parses a list of raw display templates into a dictionary of display templates keyed by string,
 * so no two results can share a key.
 */
using System.Collections.Generic;
using NIRS_brineLix_App.Models.DisplayTemplate;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;

namespace NIRS_brineLix_App.UX.Helpers.DisplayTemplate
{
    public interface IRawDisplayTemplatesParser
    {
        Dictionary<string, NIRS_brineLix_App.Models.DisplayTemplate.DisplayTemplate> Parse(List<RawDisplayTemplate> rawTemplates);
    }
}
