using System;
using System.IO;
using Lanrovel.SmartProductInfo.Models;
using Xamarin.Forms;

[assembly: Dependency(typeof(Lanrovel.SmartProductInfo.Droid.HistoryXmlReadWrite))]

namespace Lanrovel.SmartProductInfo.Droid
{
    /// <summary>
    /// The history file in shared storage, where the user can reach it; a full path is taken as
    /// it is.
    /// </summary>
    public class HistoryXmlReadWrite : IHistoryXmlReadWrite
    {
        private FileSystemWatcher watcher;

        public void SaveText(string fileName, string text)
        {
            var path = GetHistoryPath(fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// Empty when the file does not exist.
        /// </summary>
        public string LoadText(string fileName)
        {
            var path = GetHistoryPath(fileName);
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        public string GetHistoryPath(string fileName)
        {
            return Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, fileName);
        }

        /// <summary>
        /// Reports the file's deletion and creation on the main thread.
        /// </summary>
        public void StartFileWatch(string fileName, Action<string> onFileDelete, Action<string> onFileCreate)
        {
            var path = GetHistoryPath(fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Dispose();
            watcher = new FileSystemWatcher(Path.GetDirectoryName(path), Path.GetFileName(path));
            watcher.Deleted += (s, e) => Device.BeginInvokeOnMainThread(() => onFileDelete(e.FullPath));
            watcher.Created += (s, e) => Device.BeginInvokeOnMainThread(() => onFileCreate(e.FullPath));
            watcher.EnableRaisingEvents = true;
        }

        public void Dispose()
        {
            watcher?.Dispose();
            watcher = null;
        }
    }
}
