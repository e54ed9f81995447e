/*
 * Builds a lookup of parsed display templates keyed by each raw template's Id.Name. Each raw
 * template body goes through the injected IDisplayTemplateParser, and the parsed result is stored
 * under that name.
 */
using System.Collections.Generic;
using NIRS_brineLix_App.Models.DisplayTemplate;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Parsers.DisplayTemplate;

namespace NIRS_brineLix_App.UX.Helpers.DisplayTemplate
{
    public class RawDisplayTemplatesParser : IRawDisplayTemplatesParser
    {
        private readonly IDisplayTemplateParser _displayTemplateParser;

        public RawDisplayTemplatesParser(IDisplayTemplateParser displayTemplateParser)
        {
            Preconditions.ThrowIfNull(displayTemplateParser, nameof(displayTemplateParser));

            _displayTemplateParser = displayTemplateParser;
        }

        public Dictionary<string, NIRS_brineLix_App.Models.DisplayTemplate.DisplayTemplate> Parse(List<RawDisplayTemplate> rawTemplates)
        {
            var templates = new Dictionary<string, NIRS_brineLix_App.Models.DisplayTemplate.DisplayTemplate>();
            foreach (var rawTemplate in rawTemplates)
            {
                // An entry with no Id, no Id.Name or no Template is skipped without error, so the
                // dictionary can hold fewer items than the input list.
                if (rawTemplate.Id?.Name == null || rawTemplate.Template == null)
                {
                    continue;
                }

                var template = _displayTemplateParser.Parse(rawTemplate.Template);
                // The indexer is used instead of Add, so a repeated name does not throw: if two
                // raw templates are both named "A", the later one replaces the earlier one.
                templates[rawTemplate.Id.Name] = template;
            }

            return templates;
        }
    }
}
