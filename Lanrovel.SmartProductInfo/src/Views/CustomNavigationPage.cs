using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Views
{
    /// <summary>
    /// The navigation page that the main page's detail pages are shown in.
    /// </summary>
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page root) : base(root)
        {
        }
    }
}
