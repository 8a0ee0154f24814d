using System.Xml.Serialization;

namespace Lanrovel.SmartProductInfo.Configuration
{
    /// <summary>
    /// Holds all application configuration
    /// </summary>
    public class ApplicationConfig
    {
        /// <summary>
        /// Settings is never null on a new config. XmlSerializer also runs this constructor, so a
        /// file without Settings keeps the defaults.
        /// </summary>
        public ApplicationConfig()
        {
            Settings = new SettingsPageConfig();
        }

        /// <summary>
        /// Configuration to the Settings Page
        /// </summary>
        public SettingsPageConfig Settings { get; set; }
    }
}
