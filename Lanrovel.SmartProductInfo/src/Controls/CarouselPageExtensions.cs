using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Controls
{
    /// <summary>
    /// Page moves of a carousel.
    /// </summary>
    public static class CarouselPageExtensions
    {
        /// <summary>
        /// Moves to the previous child; on the first child nothing changes.
        /// </summary>
        public static void PageLeft(this CarouselPage carouselPage)
        {
            var index = carouselPage.Children.IndexOf(carouselPage.CurrentPage);
            if (index > 0)
            {
                carouselPage.CurrentPage = carouselPage.Children[index - 1];
            }
        }
    }
}
