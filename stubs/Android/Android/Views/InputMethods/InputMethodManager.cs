// Stand-in for Mono.Android's Android.Views.InputMethods: the soft keyboard, which the device
// does not show.
using Android.OS;

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0
    }

    public class InputMethodManager
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            return false;
        }
    }
}
