/*
 * Holds one flyout menu entry: its id, title, icon and the page type MainPage creates when the
 * entry is chosen, which is HistoryListPage unless set.
 */
using System;

namespace Lanrovel.SmartProductInfo.Views
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class MainPageMenuItem
    {
        public MainPageMenuItem()
        {
            this.TargetType = typeof(HistoryListPage);
        }
        public int Id { get; set; }
        public string Title { get; set; }
        public string IconSource { get; set; }
        public Type TargetType { get; set; }       
    }
}
