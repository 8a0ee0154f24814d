// Stand-in for Mono.Android's Android.Text input filters: what an EditText runs typed text
// through, and the text they see.
using Java.Lang;

namespace Android.Text
{
    public interface ISpanned : ICharSequence
    {
    }

    /// <summary>
    /// Gives the text to keep in place of source[start..end) when dest[dstart..dend) is replaced
    /// by it, or null to keep it all.
    /// </summary>
    public interface IInputFilter
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public class SpannedString : Object, ISpanned
    {
        private readonly string text;

        public SpannedString(string source)
        {
            text = source;
        }

        public override string ToString() => text;
    }

    /// <summary>
    /// Keeps the text at most max characters long, as Android's does.
    /// </summary>
    public class InputFilterLengthFilter : Object, IInputFilter
    {
        private readonly int max;

        public InputFilterLengthFilter(int max)
        {
            this.max = max;
        }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            var keep = max - (dest.ToString().Length - (dend - dstart));
            return keep >= end - start ? null : new SpannedString(keep <= 0 ? string.Empty : source.ToString().Substring(start, keep));
        }
    }
}
