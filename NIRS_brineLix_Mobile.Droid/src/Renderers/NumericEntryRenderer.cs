/*
 * Keeps a NumericEntry on Android to text whose value lies between its Minimum and Maximum. Two
 * filters run in order in the shared chain: LeadingZerosFilter and then MinMaxFilter.
 * MinMaxFilter's bounds are copied from the entry at setup and again whenever Minimum or Maximum
 * changes.
 */
using Android.Content;
using Android.Text;
using Java.Lang;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_Mobile.Controls;
using System;
using System.Text.RegularExpressions;
using static NIRS_brineLix_Mobile.Droid.Renderers.NumericEntryRenderer;

[assembly: Xamarin.Forms.ExportRenderer(typeof(NumericEntry), typeof(NIRS_brineLix_Mobile.Droid.Renderers.NumericEntryRenderer))]

namespace NIRS_brineLix_Mobile.Droid.Renderers
{
    public class NumericEntryRenderer : FilteredEntryRenderer<Controls.NumericEntry>
    {
        /// <summary>
        /// Held so its bounds can be updated in place when the entry's limits change.
        /// </summary>
        private readonly MinMaxFilter _minMaxFilter;
        public NumericEntryRenderer(Context context) : base(context)
        {
            _minMaxFilter = new MinMaxFilter();
            // Order matters. MultiFilter hands each filter's output to the next, so after a
            // leading-zero rejection MinMaxFilter sees an empty source.
            InputFilters.Filters.Add(new LeadingZerosFilter());
            InputFilters.Filters.Add(_minMaxFilter);
        }

        protected override void InitializeEntry(NumericEntry entry)
        {
            // Only the number class is set, with no decimal or sign flag, so the keyboard offers
            // digits.
            Control.InputType = global::Android.Text.InputTypes.ClassNumber;

            UpdateMinMaxFilter(entry);
        }

        protected override void Entry_PropertyChanged(NumericEntry entry, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == NumericEntry.MinimumProperty.PropertyName ||
                e.PropertyName == NumericEntry.MaximumProperty.PropertyName)
            {
                UpdateMinMaxFilter(entry);
            }
        }

        private void UpdateMinMaxFilter(NumericEntry entry)
        {
            _minMaxFilter.Min = entry.Minimum;
            _minMaxFilter.Max = entry.Maximum;
        }

        public class LeadingZerosFilter : InputFilterBase
        {
            public override ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
            {
                var data = StringManipulator.Replace(source, start, end, dest, dstart, dend);

                // The pattern matches any text that starts with "00". For example, "007" is
                // rejected, while "07" and "0" pass.
                var leadingZeros = Regex.IsMatch(data, @"^(00)+(.)*$");

                if (!leadingZeros)
                {
                    return null;
                }
                else
                {
                    return new Java.Lang.String();
                }
            }
        }

        public class MinMaxFilter : InputFilterBase
        {
            /// <summary>
            /// Bounds checked by FilterFormatted; they start at 0 until UpdateMinMaxFilter copies
            /// the entry's values.
            /// </summary>
            public int Min { get; set; }
            public int Max { get; set; }

            public override ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
            {
                var data = StringManipulator.Replace(source, start, end, dest, dstart, dend);
                // Empty text passes so the box can be cleared; otherwise the whole resulting text
                // must fall in range, but one with fewer digits than Min may still grow into it.
                var min = data.Length < Min.ToString().Length ? System.Math.Min(Min, 0) : Min;
                // Example with Min 10 and Max 50: typing "3" gives text shorter than "10", so min
                // drops to 0 and the check is against 0..50. "60" keeps min at 10 and fails
                // because it is above 50.
                var beBlocked = !data.IsNullOrEmptyOrIntInRange(min, Max);

                // The empty string discards the edit, and null keeps it.
                return beBlocked ? new Java.Lang.String() : null;
            }
        }
    }
}
