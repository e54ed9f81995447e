// Stand-in for Android.Widget.EditText (Mono.Android): an input field's text and keyboard class. Typing edits its
// EditableText, which passes each edit through the field's filters; setting Text passes the new text through them
// against an empty text.
using System;
using Android.Content;
using Android.Text;
using Java.Lang;

namespace Android.Widget
{
    public class EditText : Android.Views.View
    {
        private static readonly ISpanned Empty = new SpannableStringBuilder("");
        private IInputFilter[] _filters = new IInputFilter[0];

        public EditText(Context context) : base(context)
        {
            EditableText = Editable("");
        }

        public event EventHandler TextChanged;

        public SpannableStringBuilder EditableText { get; private set; }

        public InputTypes InputType { get; set; } = InputTypes.ClassText;

        public string Text
        {
            get => EditableText.ToString();
            set
            {
                ICharSequence text = new Java.Lang.String(value ?? "");
                foreach (var filter in _filters)
                    text = filter.FilterFormatted(text, 0, text.Length(), Empty, 0, 0) ?? text;
                EditableText = Editable(text.ToString());
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SetFilters(IInputFilter[] filters) => EditableText.Filters = _filters = filters;

        private SpannableStringBuilder Editable(string text)
        {
            var editable = new SpannableStringBuilder(text) { Filters = _filters };
            editable.TextChanged += (_, e) => TextChanged?.Invoke(this, e);
            return editable;
        }
    }
}
