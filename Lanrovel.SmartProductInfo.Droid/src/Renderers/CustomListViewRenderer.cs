/*
 * Turns the native list's long click on a row into a call on the shared CustomListView, passing
 * the row's bound item and its index among the templated rows.
 */
using Android.Content;
using Android.Widget;
using Lanrovel.SmartProductInfo.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomListView), typeof(Lanrovel.SmartProductInfo.Droid.Renderers.CustomListViewRenderer))]

namespace Lanrovel.SmartProductInfo.Droid.Renderers
{
    /// <summary>
    /// Hands the native list's long click on a row to CustomListView.OnLongClicked.
    /// </summary>
    public class CustomListViewRenderer : ListViewRenderer
    {
        public CustomListViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // The handler is removed before it is added, so a renderer reused for a new
                // element never holds it twice, and a removed element leaves none attached.
                Control.ItemLongClick -= OnItemLongClick;
                if (e.NewElement != null)
                {
                    Control.ItemLongClick += OnItemLongClick;
                }
            }
        }

        private void OnItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // The native positions count the header view above the rows.
            var index = e.Position - Control.HeaderViewsCount;
            var cells = Element.TemplatedItems;
            // With one header, native position 3 gives index 2. Positions on the header or past
            // the last templated row fall outside this range and leave the click unhandled.
            if (index >= 0 && index < cells.Count)
            {
                ((CustomListView)Element).OnLongClicked(cells[index].BindingContext, index);
                e.Handled = true;
            }
        }
    }
}
