/*
 * A ListView with element recycling that lets platform code raise a LongItemTapped event, reusing
 * ItemTappedEventArgs to carry the item and its index.
 */
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Controls
{
    public class CustomListView : ListView
    {
        public CustomListView() : base(ListViewCachingStrategy.RecycleElement)
        { }

        public event System.EventHandler<ItemTappedEventArgs> LongItemTapped;

        public void OnLongClicked(object selectedItem, int selectedIndex)
        {
            LongItemTapped?.Invoke(this, new ItemTappedEventArgs(this, selectedItem, selectedIndex));
        }
    }
}
