/*
 * Adds a cancel option to the string selection, whose text is matched by reference, so only the
 * string instance held in CancelText counts as cancel.
 */
using System;

namespace NIRS_brineLix_App.Models.Selection
{
    public class CancelableStringBasedSelection<T> : StringBasedSelection<T> where T : class
    {
        public CancelableStringBasedSelection(string cancelText, Func<T, string> stringGenerator,
            params T[] items) : base(stringGenerator, items)
        {
            Preconditions.ThrowIfNull(cancelText, nameof(cancelText));

            // String.Copy makes a distinct instance, so an item label with the same content is not
            // taken as cancel.
            CancelText = String.Copy(cancelText);
        }


        public string CancelText { get; }

        protected override bool IsCanceled(string selection)
        {
            return selection == null || ReferenceEquals(CancelText, selection);
        }
    }
}
