/*
 * Contract that ConfigurationManager resolves through DependencyService to check for, read and
 * write its settings XML file.
 */
namespace Lanrovel.SmartProductInfo.Configuration
{
    public interface IFileStorageServiceExtended
    {
        bool IsFileExists(string fileName);

        void CreateEmptyFile(string fileName);

        void SaveText(string fileName, string text);

        string LoadText(string fileName);
    }
}
