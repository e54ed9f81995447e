/*
 * Enumerable set of style conditions that also reports its count.
 */
using System.Collections.Generic;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    public interface IResultStyleConditions : IEnumerable<IResultStyleCondition>
    {
        int Count { get; }
    }
}
