using Android.Content.PM;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(Lanrovel.SmartProductInfo.Droid.PlatformPermissions))]

namespace Lanrovel.SmartProductInfo.Droid
{
    /// <summary>
    /// Android's runtime permissions through the current activity; results arrive in
    /// MainActivity.OnRequestPermissionsResult.
    /// </summary>
    public class PlatformPermissions : IPermissions
    {
        public void RequestPermission(string permission, int requestCode)
        {
            Platform.CurrentActivity.RequestPermissions(new[] { permission }, requestCode);
        }

        public bool IsPermissionGranted(string permission)
        {
            return Platform.CurrentActivity.CheckSelfPermission(permission) == Permission.Granted;
        }
    }
}
