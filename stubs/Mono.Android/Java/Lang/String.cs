// Stand-in for Java.Lang.String and ICharSequence (Mono.Android): a Java character sequence, here a .NET string.
namespace Java.Lang
{
    public interface ICharSequence
    {
        int Length();

        string SubSequence(int start, int end);
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _text;

        public String() : this("")
        {
        }

        public String(string text)
        {
            _text = text;
        }

        public int Length() => _text.Length;

        public string SubSequence(int start, int end) => _text.Substring(start, end - start);

        public override string ToString() => _text;
    }
}
