using System.IO;
using System.Xml.Serialization;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Configuration
{
    /// <summary>
    /// Manger class to store, manage and access the application configuration
    /// </summary>
    public class ConfigurationManager
    {
        /// <summary>
        /// Used for both reading and saving. Renaming it leaves the saved settings unread, and
        /// defaults are written under the new name.
        /// </summary>
        public const string XmlFileName = "SmartProductInfoSettings.xml";

        private static ApplicationConfig instance;

        /// <summary>
        /// Resolved on every access, so a platform implementation must be registered before the
        /// first read or save.
        /// </summary>
        private static IFileStorageServiceExtended FileStorageService
        {
            get => DependencyService.Get<IFileStorageServiceExtended>();
        }

        /// <summary>
        /// Returns the stored config. If the file is missing, or loading or deserializing throws,
        /// defaults overwrite the file and that new default object is returned.
        /// </summary>
        private static ApplicationConfig ReadXml()
        {
            try
            {
                if (FileStorageService.IsFileExists(XmlFileName))
                {
                    // Read the Config file.
                    var xml = FileStorageService.LoadText(XmlFileName);

                    var serializer = new XmlSerializer(typeof(ApplicationConfig));

                    using (TextReader reader = new StringReader(xml))
                    {
                        return (ApplicationConfig)serializer.Deserialize(reader);
                    }
                }
            }
            catch
            {
                // To suppress any runtime error
            }

            // In case of any error, reset the configuration file and returns a new blank 
            ResetToDefaultSettings();

            // ResetToDefaultSettings has just assigned instance, so this is the fresh default
            // object.
            return instance;
        }

        /// <summary>
        /// Reset all the xml configuration fields to default
        /// </summary>
        public static void ResetToDefaultSettings()
        {
            // Replaces the cached object. References taken earlier from GetConfig still point to
            // the old one.
            instance = new ApplicationConfig();

            // Create a empty xml file with default settings
            Save(instance);
        }

        private static void Save(ApplicationConfig configObject)
        {
            // Save the configuration into the Config Xml
            var serializer = new XmlSerializer(typeof(ApplicationConfig));

            TextWriter writer = new StringWriter();

            serializer.Serialize(writer, configObject);

            var xml = writer.ToString();

            // Save the configuration file to the Config xml file
            DependencyService.Get<IFileStorageServiceExtended>().SaveText(ConfigurationManager.XmlFileName, xml);
        }

        /// <summary>
        /// Save the local configuration object to the xml file
        /// </summary>
        public static void Save()
        {
            // Call this after changing values on the GetConfig object; until then the changes
            // exist only in memory.
            Save(instance);
        }

        /// <summary>
        /// Returns the application configuration object
        /// </summary>
        /// <returns></returns>
        public static ApplicationConfig GetConfig()
        {
            // The file is read once per process. Later changes to the file are not picked up.
            if (instance == null)
            {
                // Fill the ApplicationConfig object from the Xml file
                instance = ReadXml();
            }

            return instance;
        }
    }
}
