// Stand-in for Android.Widget.EditText (Mono.Android): an input field's text and keyboard class. Typing edits its
// EditableText, which passes each edit through the field's filters; setting Text passes the new text through them
// against an empty text.
using System;
using Android.Content;
using Android.Text;

namespace Android.Widget
{
    public class EditText : Android.Views.View
    {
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
                EditableText = Editable("");
                EditableText.Replace(0, 0, new Java.Lang.String(value ?? ""));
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
