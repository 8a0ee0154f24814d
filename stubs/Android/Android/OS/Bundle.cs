// Stand-in for Mono.Android's Android.OS: saved state, the build and the storage folders.
using System.IO;
using StandIn;

namespace Android.OS
{
    /// <summary>
    /// Saved instance state; the device never saves any, so OnCreate gets null.
    /// </summary>
    public class Bundle
    {
    }

    public interface IBinder
    {
    }

    public enum BuildVersionCodes
    {
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The device runs Android 10.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    public static class Environment
    {
        /// <summary>
        /// The shared storage: the folder "shared" of the device's data folder.
        /// </summary>
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Path.Combine(Phone.DataFolder, "shared"));
    }
}
