// Stand-in for Xamarin.Forms.Platform.Android's ListViewRenderer: the list view's native list.
using Android.Content;
using AListView = Android.Widget.ListView;

namespace Xamarin.Forms.Platform.Android
{
    public class ListViewRenderer : ViewRenderer<ListView, AListView>
    {
        public ListViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Sets no adapter, unlike Xamarin.Forms, which fills the native list from the items.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            if (Control == null)
            {
                SetNativeControl(new AListView(Context));
            }

            base.OnElementChanged(e);
        }
    }
}
