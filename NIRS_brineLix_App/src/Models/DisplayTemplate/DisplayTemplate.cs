/*
 * Bundles three content providers, one each for list, popup and details display, into one
 * immutable object. The constructor rejects any null provider, so all three properties are
 * non-null once an instance exists.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay;

namespace NIRS_brineLix_App.Models.DisplayTemplate
{
    public class DisplayTemplate
    {
        public DisplayTemplate(
            IResultDisplayContentProvider listContentProvider,
            IResultDisplayContentProvider popupContentProvider,
            IResultDisplayContentProvider detailsContentProvider
        )
        {
            // All checks run before any assignment, so a null argument throws without leaving a
            // partly filled template behind.
            Preconditions.ThrowIfNull(listContentProvider, nameof(listContentProvider));
            Preconditions.ThrowIfNull(popupContentProvider, nameof(popupContentProvider));
            Preconditions.ThrowIfNull(detailsContentProvider, nameof(detailsContentProvider));

            ListContentProvider = listContentProvider;
            PopupContentProvider = popupContentProvider;
            DetailsContentProvider = detailsContentProvider;
        }

        public IResultDisplayContentProvider ListContentProvider { get; }

        public IResultDisplayContentProvider PopupContentProvider { get; }

        public IResultDisplayContentProvider DetailsContentProvider { get; }
    }
}
