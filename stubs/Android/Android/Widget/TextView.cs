// Stand-in for Mono.Android's Android.Widget.TextView: the native text view of a label.
using Android.Content;
using Android.Graphics;

namespace Android.Widget
{
    public class TextView : Views.View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        public PaintFlags PaintFlags { get; set; } = PaintFlags.AntiAlias;
    }
}
