// Stand-in for Mono.Android's Android.Widget.EditText: the native text field of an entry, which
// the device's keyboard types into.
using System;
using System.Linq;
using Android.Content;
using Android.Text;

namespace Android.Widget
{
    public class EditText : TextView
    {
        private IInputFilter[] filters = new IInputFilter[0];

        public EditText(Context context) : base(context)
        {
        }

        /// <summary>
        /// Raised after the user typed.
        /// </summary>
        internal event Action Typed;

        /// <summary>
        /// The characters the keyboard's key listener takes, or null for all.
        /// </summary>
        internal string Keys { get; set; }

        public void SetFilters(IInputFilter[] filters)
        {
            this.filters = filters;
        }

        /// <summary>
        /// The device's keyboard types the text in place of the field's: the key listener drops
        /// what its keys lack, then each filter keeps what it allows, as on Android.
        /// </summary>
        public void Type(string text)
        {
            var replaced = Text ?? string.Empty;
            text = Keys == null ? text : new string(text.Where(c => Keys.IndexOf(c) >= 0).ToArray());
            foreach (var filter in filters)
            {
                text = filter.FilterFormatted(new SpannedString(text), 0, text.Length, new SpannedString(replaced), 0, replaced.Length)?.ToString() ?? text;
            }

            Text = text;
            Typed?.Invoke();
        }
    }
}
