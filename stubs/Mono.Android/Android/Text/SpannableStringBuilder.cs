// Stand-in for Android.Text.SpannableStringBuilder (Mono.Android): the editable text of an EditText. Each edit
// passes through its filters in order; a filter's non-null answer replaces the inserted text for the next filter
// and for the edit.
using System;
using Java.Lang;

namespace Android.Text
{
    public sealed class SpannableStringBuilder : Java.Lang.Object, ISpanned
    {
        private string _text;

        public SpannableStringBuilder(string text)
        {
            _text = text;
        }

        public event EventHandler TextChanged;

        public IInputFilter[] Filters { get; set; } = new IInputFilter[0];

        /// <summary>Replaces [start, end) with text, as typing over a selection (or at the cursor when start == end) does.</summary>
        public SpannableStringBuilder Replace(int start, int end, ICharSequence text)
        {
            foreach (var filter in Filters)
                text = filter.FilterFormatted(text, 0, text.Length(), this, start, end) ?? text;
            _text = _text.Substring(0, start) + text + _text.Substring(end);
            TextChanged?.Invoke(this, EventArgs.Empty);
            return this;
        }

        public int Length() => _text.Length;

        public string SubSequence(int start, int end) => _text.Substring(start, end - start);

        public override string ToString() => _text;
    }
}
