// Stand-in for Xamarin.Essentials' Permissions (Android): checks and requests through the current
// activity. Names and values as in the package, which the app is compiled against.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content.PM;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }

    public static class Permissions
    {
        /// <summary>
        /// Essentials' own request code, apart from the app's.
        /// </summary>
        private const int RequestCode = 1000;

        /// <summary>
        /// The open requests by Android permission name.
        /// </summary>
        private static readonly Dictionary<string, TaskCompletionSource<PermissionStatus>> Pending = new Dictionary<string, TaskCompletionSource<PermissionStatus>>();

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return new TPermission().CheckStatusAsync();
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return new TPermission().RequestAsync();
        }

        internal static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            for (var i = 0; requestCode == RequestCode && i < permissions.Length; i++)
            {
                if (Pending.TryGetValue(permissions[i], out var tcs))
                {
                    Pending.Remove(permissions[i]);
                    tcs.TrySetResult(grantResults[i] == Permission.Granted ? PermissionStatus.Granted : PermissionStatus.Denied);
                }
            }
        }

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();
        }

        /// <summary>
        /// A permission of Android's runtime permissions.
        /// </summary>
        public abstract class BasePlatformPermission : BasePermission
        {
            protected abstract string AndroidPermission { get; }

            public override Task<PermissionStatus> CheckStatusAsync()
            {
                var granted = Platform.CurrentActivity.CheckSelfPermission(AndroidPermission) == Permission.Granted;
                return Task.FromResult(granted ? PermissionStatus.Granted : PermissionStatus.Denied);
            }

            /// <summary>
            /// Granted at once when it already is; else asks once, and a second request while the
            /// first is open waits for the same answer.
            /// </summary>
            public override Task<PermissionStatus> RequestAsync()
            {
                if (Platform.CurrentActivity.CheckSelfPermission(AndroidPermission) == Permission.Granted)
                {
                    return Task.FromResult(PermissionStatus.Granted);
                }

                if (!Pending.TryGetValue(AndroidPermission, out var tcs))
                {
                    tcs = new TaskCompletionSource<PermissionStatus>();
                    Pending[AndroidPermission] = tcs;
                    Platform.CurrentActivity.RequestPermissions(new[] { AndroidPermission }, RequestCode);
                }

                return tcs.Task;
            }
        }

        public class Camera : BasePlatformPermission
        {
            protected override string AndroidPermission => "android.permission.CAMERA";
        }
    }
}
