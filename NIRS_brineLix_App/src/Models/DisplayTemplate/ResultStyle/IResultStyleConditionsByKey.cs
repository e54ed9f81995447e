/*
 * Keyed lookup of style condition sets; when false is returned, conditions may be null.
 */
using System.Diagnostics.CodeAnalysis;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    public interface IResultStyleConditionsByKey
    {
        int Count { get; }

        bool TryGetConditions(string key, [MaybeNullWhen(false)] out IResultStyleConditions conditions);
    }
}
