// Stand-in for Android.Text.IInputFilter, ISpanned and InputTypes (Mono.Android): the filter a text edit passes
// through, the text it edits, and the keyboard classes of an input field.
using System;
using Java.Lang;

namespace Android.Text
{
    public interface IInputFilter
    {
        /// <summary>The text to insert in place of source[start, end) over dest[dstart, dend), or null to keep the edit.</summary>
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public interface ISpanned : ICharSequence
    {
    }

    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
        NumberFlagSigned = 4096,
        NumberFlagDecimal = 8192,
    }
}
