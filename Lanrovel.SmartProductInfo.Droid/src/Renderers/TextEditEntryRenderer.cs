/*
 * Keeps the native EditText's input filters and padding in step with the shared TextEditEntry's
 * properties. When an element is set, both are applied. After that, only the group whose property
 * changed is redone. The filter list is replaced as a whole, so the length limit and the character
 * filter always come from the entry's current values together.
 */
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Text;
using Java.Lang;
using Lanrovel.SmartProductInfo.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(TextEditEntry), typeof(Lanrovel.SmartProductInfo.Droid.Renderers.TextEditEntryRenderer))]

namespace Lanrovel.SmartProductInfo.Droid.Renderers
{
    /// <summary>
    /// Applies TextEditEntry's MaxLength, AllowNumberOnly and RestrictFullStop to what is typed
    /// into the EditText, and its TextPadding to the EditText in pixels.
    /// </summary>
    public class TextEditEntryRenderer : EntryRenderer
    {
        public TextEditEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Both run after the base renderer has created Control. Each returns early while there
            // is no Control or the element is a plain Entry.
            UpdateFilters();
            UpdatePadding();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == TextEditEntry.MaxLengthProperty.PropertyName
                || e.PropertyName == TextEditEntry.AllowNumberOnlyProperty.PropertyName
                || e.PropertyName == TextEditEntry.RestrictFullStopProperty.PropertyName)
            {
                UpdateFilters();
            }
            else if (e.PropertyName == TextEditEntry.TextPaddingProperty.PropertyName)
            {
                UpdatePadding();
            }
        }

        /// <summary>
        /// TextEditEntry.MaxLength hides InputView.MaxLength, so its length filter is set here.
        /// </summary>
        private void UpdateFilters()
        {
            if (Control == null || !(Element is TextEditEntry entry))
            {
                return;
            }

            // Replacing the whole filter list means that a change to any one of the three
            // properties rebuilds both filters from the entry's current values.
            Control.SetFilters(new IInputFilter[]
            {
                new InputFilterLengthFilter(entry.MaxLength),
                new CharacterFilter(entry.AllowNumberOnly, entry.RestrictFullStop)
            });
        }

        private void UpdatePadding()
        {
            if (Control == null || !(Element is TextEditEntry entry))
            {
                return;
            }

            // TextPadding is in Xamarin.Forms units, and multiplying by the density gives pixels.
            // For example, 5 at density 2.75 gives 13.75, and the cast cuts it to 13.
            var density = Context.Resources.DisplayMetrics.Density;
            var padding = entry.TextPadding;
            Control.SetPadding((int)(padding.Left * density), (int)(padding.Top * density), (int)(padding.Right * density), (int)(padding.Bottom * density));
        }

        /// <summary>
        /// Drops all but the digits while numberOnly, and '.' while noFullStop.
        /// </summary>
        private sealed class CharacterFilter : Java.Lang.Object, IInputFilter
        {
            private readonly bool numberOnly;

            private readonly bool noFullStop;

            public CharacterFilter(bool numberOnly, bool noFullStop)
            {
                this.numberOnly = numberOnly;
                this.noFullStop = noFullStop;
            }

            /// <summary>
            /// Android calls this for each edit, with source from start to end as the text about to
            /// replace dest from dstart to dend.
            /// </summary>
            public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
            {
                var typed = source.ToString().Substring(start, end - start);
                // A character is kept only if it passes both rules. With both set, typing "1.5"
                // keeps "15". With neither set, everything passes. Returning the kept text
                // replaces what was typed, so an empty result drops the whole edit.
                var kept = new string(typed.Where(c => (!numberOnly || (c >= '0' && c <= '9')) && (!noFullStop || c != '.')).ToArray());

                // Null keeps the typed text as it is.
                return kept == typed ? null : new SpannedString(kept);
            }
        }
    }
}
