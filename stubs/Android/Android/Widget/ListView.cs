// Stand-in for Mono.Android's Android.Widget.ListView and AdapterView: the native list of a list
// view, with the long click on a row.
using System;
using Android.Content;

namespace Android.Widget
{
    public class AdapterView : Views.View
    {
        public AdapterView(Context context) : base(context)
        {
        }

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        /// <summary>
        /// The user's long press on the row at the position; false when nothing handled it.
        /// </summary>
        public bool LongClickRow(int position)
        {
            var args = new ItemLongClickEventArgs(false, this, null, position, position);
            ItemLongClick?.Invoke(this, args);
            return args.Handled;
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, Views.View view, int position, long id)
            {
                Handled = handled;
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public bool Handled { get; set; }

            public AdapterView Parent { get; }

            public Views.View View { get; }

            public int Position { get; }

            public long Id { get; }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Xamarin.Forms adds one header view above the rows, so rows start at position 1.
        /// </summary>
        public int HeaderViewsCount => 1;
    }
}
