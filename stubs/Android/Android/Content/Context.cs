// Stand-in for Mono.Android's Android.Content.Context: the app's folders, package and resources.
using System.IO;
using Android.Content.PM;
using Android.Content.Res;
using StandIn;

namespace Android.Content
{
    public class Context
    {
        public const string InputMethodService = "input_method";

        /// <summary>
        /// The app's private folder: the folder "private" of the device's data folder.
        /// </summary>
        public virtual Java.IO.File FilesDir
        {
            get
            {
                var path = Path.Combine(Phone.DataFolder, "private");
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }

        public virtual string PackageName => Manifest.PackageName;

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual Resources Resources { get; } = new Resources();

        public virtual object GetSystemService(string name)
        {
            return name == InputMethodService ? new Views.InputMethods.InputMethodManager() : null;
        }
    }
}
