/*
 * Declares platform file access for history XML: saving and loading text, resolving a file's path,
 * and watching a file for deletion or creation.
 */
using System;

namespace Lanrovel.SmartProductInfo.Models
{
    public interface IHistoryXmlReadWrite
    {
        void SaveText(string fileName, string text);
        string LoadText(string fileName);
        string GetHistoryPath(string fileName);
        void StartFileWatch(string fileName, Action<string> onFileDelete, Action<string> onFileCreate);
        void Dispose();
    }
}
