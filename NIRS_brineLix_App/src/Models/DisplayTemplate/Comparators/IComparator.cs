/*
 * Contravariant predicate on two values of T, so an IComparator<object> can serve as an
 * IComparator<string>.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.Comparison;
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;

namespace NIRS_brineLix_App.Models.DisplayTemplate.Comparators
{
    public interface IComparator<in T>
    {
        bool Compare(
            T x, 
            T y
        );
    }
}
