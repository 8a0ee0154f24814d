// Stand-in for Mono.Android's Android.Content.Res.Resources: the system dimensions the app reads.
namespace Android.Content.Res
{
    public class Resources
    {
        private const int StatusBarHeightId = 1;

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        /// <summary>
        /// Knows only the system's status_bar_height dimension.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            return name == "status_bar_height" && defType == "dimen" && defPackage == "android" ? StatusBarHeightId : 0;
        }

        /// <summary>
        /// The status bar is 24 dp high.
        /// </summary>
        public int GetDimensionPixelSize(int id)
        {
            return id == StatusBarHeightId ? (int)(24 * DisplayMetrics.Density) : 0;
        }
    }

    public class DisplayMetrics
    {
        public float Density => StandIn.Phone.Density;
    }
}
