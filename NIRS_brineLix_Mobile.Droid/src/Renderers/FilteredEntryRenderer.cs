using Android.Content;
using Android.Text;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;



namespace NIRS_brineLix_Mobile.Droid.Renderers
{
    /// <summary>
    /// Base for entries whose native EditText passes every edit through a shared MultiFilter.
    /// </summary>
    public abstract class FilteredEntryRenderer<T> : EntryRenderer where T : Xamarin.Forms.Entry
    {
        protected FilteredEntryRenderer(Context context) : base(context)
        {
            InputFilters = new MultiFilter();
        }

        protected MultiFilter InputFilters { get; }

        protected virtual void InitializeEntry(T entry)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement is T oldEntry)
                oldEntry.PropertyChanged -= Entry_PropertyChanged;
            if (e.NewElement is T entry)
            {
                Control.SetFilters(new IInputFilter[] { InputFilters });
                InitializeEntry(entry);
                entry.PropertyChanged += Entry_PropertyChanged;
            }
        }

        /// <summary>
        /// Casts the sender to T; subscribing this handler to an element of another type would
        /// throw here.
        /// </summary>
        private void Entry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Entry_PropertyChanged((T)sender, e);
        }

        protected virtual void Entry_PropertyChanged(T entry, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Creates a combined dest string. Takes source string, replaces /
        /// place from start to end with dest string from dstart to dend.
        /// </summary>
        public static class StringManipulator
        {
            public static string Replace(
                ICharSequence source,
                int start,
                int end,
                ISpanned dest,
                int dstart,
                int dend)
            {
                /* Do nothing in edge cases. */
                if (dest is null)
                {
                    // With no destination the result is just the source text, or null if both are
                    // null.
                    return source?.ToString();
                }

                if (source is null)
                {
                    return dest?.ToString();
                }

                /* Cut the wanted part and put in new string. */
                return dest.SubSequence(0, dstart) + source.SubSequence(start, end) + dest.SubSequence(dend, dest.Length());
            }
        }

        /// <summary>
        /// A superclass for input filter.
        /// Filters will need to implement FilterFormatted with their own rules.
        /// </summary>
        public abstract class InputFilterBase : Java.Lang.Object, IInputFilter
        {
            /// <summary>
            /// Apply filter and return the replacing text,
            /// or null to accept the input as it is.
            /// </summary>
            /// <param name="source">Source string</param>
            /// <param name="start">First index number to use</param>
            /// <param name="end">Last index number to use</param>
            /// <param name="dest">Destination string</param>
            /// <param name="dstart">First index to use</param>
            /// <param name="dend">Last index to use</param>
            /// <returns>Filtered string value</returns>
            public abstract ICharSequence FilterFormatted(
                ICharSequence source,
                int start,
                int end,
                ISpanned dest,
                int dstart,
                int dend);
        }

        /// <summary>
        /// This filter will apply a set group of other filters
        /// And output the result
        /// </summary>
        public class MultiFilter : InputFilterBase
        {
            public List<IInputFilter> Filters { get; } = new List<IInputFilter>();

            /// <summary>
            /// Filters run in list order, each seeing the previous filter's output; a null result
            /// keeps the current text.
            /// </summary>
            public override ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
            {
                var newSource = source;
                foreach (var filter in Filters)
                {
                    // Each later filter is called with 0 and the current length, since the earlier
                    // filter may have changed the length.
                    newSource = filter.FilterFormatted(newSource, 0, newSource.Length(), dest, dstart, dend) ?? newSource;
                }
                // Once a filter returns empty text, later filters see an empty insert, so the
                // existing text is kept.
                return newSource;
            }
        }
    }
}
