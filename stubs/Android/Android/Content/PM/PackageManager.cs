// Stand-in for Mono.Android's Android.Content.PM: package info from the manifest, permission
// results and configuration changes.
using System;
using StandIn;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
    }

    public class PackageManager
    {
        /// <summary>
        /// Reads the app's own package, whose version is the manifest's android:versionName.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return new PackageInfo { VersionName = Manifest.VersionName };
        }
    }
}
