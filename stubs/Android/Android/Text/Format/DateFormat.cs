// Stand-in for Mono.Android's Android.Text.Format.DateFormat: the device's time format setting.
using Android.Content;
using StandIn;

namespace Android.Text.Format
{
    public static class DateFormat
    {
        public static bool Is24HourFormat(Context context)
        {
            return Phone.Is24Hour;
        }
    }
}
