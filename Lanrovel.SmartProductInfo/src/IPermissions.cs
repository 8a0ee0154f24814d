namespace Lanrovel.SmartProductInfo
{
    public interface IPermissions
    {
        /// <summary>
        /// Requests the permission.
        /// </summary>
        /// <param name="permission">Permission.</param>
        void RequestPermission(string permission, int requestCode);

        /// <summary>
        /// Determines whether this instance has permission.
        /// </summary>
        /// <returns><c>true</c> if this instance has permission; otherwise, <c>false</c>.</returns>
        /// <param name="permission">Permission.</param>
        bool IsPermissionGranted(string permission);
    }

    public static class ApplicationPermissions
    {
        /// <summary>
        /// Android permission identifiers, passed unchanged to IsPermissionGranted and
        /// RequestPermission.
        /// </summary>
        public const string CAMERAPERMISSION = "android.permission.CAMERA";
        public const string STORAGEPERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";

        /// <summary>
        /// Distinct codes let a permission result be matched to its request.
        /// </summary>
        public const int REQUEST_STORAGE = 1;
        public const int REQUEST_CAMERA = 2;

        /// <summary>
        /// Plain mutable statics; they start false on every process start.
        /// </summary>
        public static bool StoragePermissionStatus = false;
        public static bool CameraPermissionStatus = false;
        public static bool FlashLightPermissionStatus = false;
    }
}
