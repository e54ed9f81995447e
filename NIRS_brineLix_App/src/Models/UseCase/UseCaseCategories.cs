using System;
using System.Collections.Generic;
using System.Linq;
using NIRS_brineLix_App.Extensions;

namespace NIRS_brineLix_App.Models.UseCase
{
    /// <summary>
    /// Holds the distinct, non-blank category codes found across a set of use cases, so callers can
    /// ask which categories exist at all.
    /// </summary>
    public class UseCaseCategories
    {
        /// <summary>All use cases with this category growth some feed for animals.</summary>
        public const string Feed = "ANI";
        /// <summary>All use cases with this category detect some plastics.</summary>
        public const string Plastics = "PLA";
        
        private readonly List<string> _categories;

        /// <summary>
        /// Get all of the categories from a collection of use cases.
        /// </summary>
        public static UseCaseCategories From(IEnumerable<UseCase> useCases)
        {
            // Fails fast on a null collection or a null element, since the projection below would
            // otherwise dereference each use case.
            Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(useCases, nameof(useCases));
            
            // Blank or whitespace categories are dropped and duplicates removed, so an empty input
            // yields an empty set and every Contains check is false.
            return new UseCaseCategories(
                // Ignore null categories.
                useCases.Select(useCase => useCase.GetCategoryOrNull())
                    .WhereStringIsNotNullOrWhitespace()
                    .Distinct()
                    .ToList()
            );
        }

        private UseCaseCategories(List<string> categories)
        {
            _categories = categories;
        }

        /// <summary>True if use cases with <see cref="Feed"/> category should be shown.</summary>
        public bool ContainsFeed => _categories.Contains(Feed);
        /// <summary>True if use cases with <see cref="Plastics"/> category should be shown.</summary>
        public bool ContainsPlastics => _categories.Contains(Plastics);

        /// <summary>True if there is at least one <see cref="UseCase"/> with the given category.</summary>
        public bool Contains(string category)
        {
            // Matching is exact and case-sensitive, so the code must equal the stored value as
            // written.
            return _categories.Contains(category);
        }
    }
}
