/*
 * Keyed lookup of display item providers; when false is returned, provider may be null, per
 * MaybeNullWhen.
 */
using System.Diagnostics.CodeAnalysis;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay
{
    public interface IResultDisplayItemProvidersByKey
    {
        int Count { get; }

        bool TryGetProvider(string key, [MaybeNullWhen(false)] out IResultDisplayItemProvider provider);
    }
}
