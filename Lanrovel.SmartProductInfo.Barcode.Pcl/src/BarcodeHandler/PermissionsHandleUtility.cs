using System;

namespace Lanrovel.SmartProductInfo.Barcode.Pcl.BarcodeHandler
{
    /// <summary>
    /// Hands the platform's permission results on to the shared pages.
    /// </summary>
    public static class PermissionsHandleUtility
    {
        /// <summary>
        /// Raised with the request code of the permission whose result arrived.
        /// </summary>
        public static event EventHandler<int> PermissionReceived;

        /// <summary>
        /// Called by the platform when a permission result arrives.
        /// </summary>
        public static void OnPermissionReceived(int requestCode)
        {
            PermissionReceived?.Invoke(null, requestCode);
        }
    }
}
