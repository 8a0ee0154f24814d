/*
 * Stores and reads text files by name in the app's private files folder, and is registered as a
 * Xamarin.Forms dependency so shared code reaches it through IFileStorageServiceExtended. Each
 * method builds its full path through PathOf, so every name is taken relative to that folder.
 */
using System.IO;
using Lanrovel.SmartProductInfo.Configuration;
using Xamarin.Forms;

[assembly: Dependency(typeof(Lanrovel.SmartProductInfo.Droid.FileStorageService))]

namespace Lanrovel.SmartProductInfo.Droid
{
    /// <summary>
    /// Files in the app's private folder.
    /// </summary>
    public class FileStorageService : IFileStorageServiceExtended
    {
        /// <summary>
        /// The path is rebuilt on every call, and a rooted fileName makes Path.Combine return
        /// fileName itself.
        /// </summary>
        private static string PathOf(string fileName)
        {
            return Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, fileName);
        }

        public bool IsFileExists(string fileName)
        {
            return File.Exists(PathOf(fileName));
        }

        public void CreateEmptyFile(string fileName)
        {
            // An existing file is overwritten, so this also empties it.
            File.WriteAllText(PathOf(fileName), string.Empty);
        }

        public void SaveText(string fileName, string text)
        {
            File.WriteAllText(PathOf(fileName), text);
        }

        public string LoadText(string fileName)
        {
            // File.ReadAllText throws when the file is missing, so callers check IsFileExists
            // first.
            return File.ReadAllText(PathOf(fileName));
        }
    }
}
